// The maker's SDK calls the game's UnityInputDetectorBehaviour (Assets/Jalnodex/Scripts) CsUnityInputDetectorBehaviour: the same class under its SDK name.
global using CsUnityInputDetectorBehaviour = UnityInputDetectorBehaviour;
