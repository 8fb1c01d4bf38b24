// The game's other name for VectorHelper.
global using Vector3Helper = VectorHelper;
