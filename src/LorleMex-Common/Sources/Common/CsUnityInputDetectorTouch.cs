// The maker's SDK calls the game's UnityInputDetectorTouch (MyHomeOs/.../UnityInputDetector.cs) CsUnityInputDetectorTouch: the same class under its SDK name.
global using CsUnityInputDetectorTouch = UnityInputDetectorTouch;
