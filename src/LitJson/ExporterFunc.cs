#region Header
/**
 * ExporterFunc.cs
 *   Generic delegate for exporter functions
 **/
#endregion


using System;


namespace LitJson
{
	// <typeparam name="T">Type of the object whose exporter this function is going to serve</typeparam>
    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);
	/// <summary>
	/// Untyped form of ExporterFunc, taking the object as object.
	/// </summary>
	internal delegate void ExporterFunc(object obj, JsonWriter writer);
}
