/// <summary>
/// Contract for objects that load and save their own state and can run CountSupportSkipLevel.
/// </summary>
public interface Idleable
{
    void Load();

    void Save();

    void CountSupportSkipLevel();
}
