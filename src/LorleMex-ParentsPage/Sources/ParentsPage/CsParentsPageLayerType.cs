/*
 * The four kinds of parents page layer, Default first with value zero.
 */
namespace LorleMex.ParentsPage {
    public enum CsParentsPageLayerType {
        Default,
        SoundSettings,
        InAppPurchase,
        CustomToggle
    }
}
