/*
 * Callback type for ICsOpenable.Open, passing the button that was touched.
 */
namespace LorleMex.ParentsPage {
    public delegate void ICsOpenableHandler(ICsOpenable openable);
}
