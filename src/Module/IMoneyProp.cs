/*
 * Contract for a prop that refreshes from a GamePackage and exposes its GameProduct.
 */
using Entity.Prop;

namespace Module
{
    public interface IMoneyProp
    {
        void Refresh(GamePackage gamePackage);
        GameProduct GetGameProduct();
    }
}
