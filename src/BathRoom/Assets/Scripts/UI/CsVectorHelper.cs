// The maker's SDK name for VectorHelper.
global using CsVectorHelper = VectorHelper;
