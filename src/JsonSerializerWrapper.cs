/*
 * Implements ISerializer with Json.NET, writing indented JSON and deep-copying by serializing to a
 * string and reading it back as the requested type.
 */
using System;
using Newtonsoft.Json;

public class JsonSerializerWrapper : ISerializer
{
    public T DeserializeFromString<T>(string objectData)
    {
        return (T)DeserializeFromString(objectData, typeof(T));
    }

    public object DeserializeFromString(string objectData, Type type)
    {
        return JsonConvert.DeserializeObject(objectData, type);
    }

    public string SerializeToString<T>(T objectToSerialize)
    {
        return SerializeToString(objectToSerialize as object);
    }

    /// <summary>
    /// The type argument is not used; the runtime object alone decides the output.
    /// </summary>
    public string SerializeToString(object objectToSerialize, Type type)
    {
        return SerializeToString(objectToSerialize);
    }

    public string SerializeToString(object objectToSerialize)
    {
        return JsonConvert.SerializeObject(objectToSerialize, Formatting.Indented);
    }

    public object DeepCopy(object objectToCopy, Type type)
    {
        return DeserializeFromString( SerializeToString( objectToCopy ), type );
    }

    public T DeepCopy<T>(T objectToCopy)
    {
        return (T) DeepCopy( objectToCopy, typeof (T) );
    }

    public string Ext{get{ return ".json";}}
}
