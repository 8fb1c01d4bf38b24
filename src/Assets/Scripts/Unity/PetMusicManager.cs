// The game's name for MusicManager.
public class PetMusicManager : MusicManager {
}
