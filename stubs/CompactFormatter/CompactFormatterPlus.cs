// Stands in for the third-party CompactFormatter serializer (CompactFormatterPlus): the same calls,
// with the work handed on to the framework's BinaryFormatter.
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace CompactFormatter
{
    public class CompactFormatterPlus
    {
        private readonly BinaryFormatter formatter = new BinaryFormatter();

        public void Serialize(Stream stream, object graph)
        {
            formatter.Serialize(stream, graph);
        }

        public object Deserialize(Stream stream)
        {
            return formatter.Deserialize(stream);
        }
    }
}
