/// <summary>
/// Reuses the business item view unchanged except for its two text templates, so the labels show
/// coins capacity instead of coins per second.
/// </summary>
public class ContainerItemUI : BusinessItemUI
{

    private const string Capacity_Templete = "[74f2ff]+{0} Coins Capacity";
    private const string Delta_Capacity_Templete = "+{0} Coins Capacity";

    protected override string GetDeltaRevenueTemplete()
    {
        return Delta_Capacity_Templete;
    }

    protected override string GetRevenueTemplete()
    {
        return Capacity_Templete;
    }
}
