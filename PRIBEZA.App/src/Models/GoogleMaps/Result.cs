/*
 * Plain pair of an ID and a Value string, set by the constructor and writable afterwards; it
 * carries no JSON attributes.
 */
namespace PRIBEZA.App.Models.GoogleMaps
{
    public class Result
    {
        public Result(string id, string value)
        {
            ID = id;
            Value = value;
        }

        public string ID { get; set; }

        public string Value { get; set; }

    }
}
