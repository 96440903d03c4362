/*
 * Declares concrete Unity-serializable dictionary types: string to string, object to color,
 * quaternion to a small int-and-string class, and string to color array. The color-array
 * dictionary uses a Storage wrapper because Unity does not serialize an array of arrays.
 */
using System;
using UnityEngine;

[Serializable]
public class StringStringDictionary : SerializableDictionary<string, string>
{
}

[Serializable]
public class ObjectColorDictionary : SerializableDictionary<UnityEngine.Object, Color> { }

[Serializable]
public class ColorArrayStorage : SerializableDictionary.Storage<Color[]> { }
[Serializable]
public class StringColorArrayDictionary : SerializableDictionary<string, Color[], ColorArrayStorage> { }

[Serializable]
public class MyClass
{
    public int i;
    public string str;
}
[Serializable]
public class QuaternionMyClassDictionary : SerializableDictionary<Quaternion, MyClass> { }
