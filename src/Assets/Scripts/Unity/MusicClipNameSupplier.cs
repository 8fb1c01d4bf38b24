// Gives the name of the music clip (Resources "music/<name>") to play for a scene.
public delegate string MusicClipNameSupplier(string sceneName);
