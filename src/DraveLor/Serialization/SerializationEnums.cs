/*
 * Declares two enums: InstanceType, an internal kind of container, and SerializationType, a
 * byte-sized format selector.
 */
namespace DraveLor.Serialization
{
    internal enum InstanceType
    {
        Class = 0,
        List = 1,
        Array = 2,
        Dictionary = 3,
    }

    public enum SerializationType : byte
    {
        PELMEZABinary = 0,
        SystemBinary = 1,
        Json = 2,
        Xml = 3,
    }
}
