namespace LorleMex.ParentsPage {
    // A parents page button: raises Open when touched; the page calls OnOpen when nothing covers the screen.
    public interface ICsOpenable {
        event ICsOpenableHandler Open;

        void OnOpen();
    }
}
