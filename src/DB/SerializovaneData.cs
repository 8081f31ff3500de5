/*
 * Holds a stored record's id, name and text payload, displaying its name.
 */
namespace EvidenciaUctov.DB
{
    public class SerializovaneData
    {
        public int DataId;
        public string Nazov;
        public string Data;

        public override string ToString() { return Nazov; }
    }
}
