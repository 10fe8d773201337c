using Enterprise.Serialization;

// The data contracts of this assembly are mapped in one scan on first use, so a derived type
// named in a message (such as a challenge's "$type") is known before any instance of it is seen.
[assembly: IsDataAssembly]
