/*
 * Serializes NetworkData through ES2 as two strings, protocol name then JSON text, and reads them
 * back into a new or existing instance in that same order.
 */
using System;
using UnityEngine;
 
public class ES2UserType_NetworkData : ES2Type
{
	public ES2UserType_NetworkData() : base(typeof(NetworkData)){}
 
	public override void Write(object obj, ES2Writer writer)
	{
		NetworkData data = (NetworkData)obj;
		writer.Write<string>(data.ProtocolName);
		writer.Write<string>(data.JSONString);
	}
 
	public override object Read(ES2Reader reader)
	{
		NetworkData data = new NetworkData();
		// Reuses the overload that fills an existing object, so both read paths share one field
		// order.
		Read(reader, data);
		return data;
	}
 
	public override void Read(ES2Reader reader, object c)
	{
		NetworkData data = (NetworkData)c;
		// Must match the write order, or the two strings end up swapped.
		data.ProtocolName = reader.Read<System.String>();
		data.JSONString = reader.Read<System.String>();
	}
}
