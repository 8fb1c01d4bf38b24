// The maker's SDK calls the game's coroutine Task (Assets/Scripts/Managers/Task.cs) CsTask: the same class under its SDK name.
global using CsTask = Task;
