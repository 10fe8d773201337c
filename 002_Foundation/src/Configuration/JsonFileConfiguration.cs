/*
 * A physical-file configuration whose ParseContent hands the opened stream to JsonParser.Parse.
 * The base class opens the file, keeps the parsed map or list and writes it.
 */
using Foundation.Serialization;
using Foundation.Serialization.Json;
using System.IO;

namespace Foundation.Configuration
{
    /// <summary>
    ///     Configuration data parsed from a JSON file
    /// </summary>
    [DataObject("file.json")]
    public class JsonFileConfiguration : PhysicalFileConfiguration
    {
        #region Constructors
        public JsonFileConfiguration() : base()
        {
        }

        public JsonFileConfiguration(string location) : base()
        {
            // Goes through the FileLocation setter, so the path is trimmed and marked unloaded.
            FileLocation = location;
        }
        #endregion

        protected override object ParseContent(Stream file)
        {
            return JsonParser.Parse(file);
        }
    }
}
