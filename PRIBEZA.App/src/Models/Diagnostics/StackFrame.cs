using Newtonsoft.Json;

namespace PRIBEZA.App.Models.Diagnostics
{
    /// <summary>
    /// One frame of a diagnostic exception's stack.
    /// </summary>
    public class StackFrame
    {
        /// <summary>
        /// The frame's address.
        /// </summary>
        [JsonProperty("address")]
        public string Address { get; set; }

        /// <summary>
        /// The code at the frame.
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// The class of the method.
        /// </summary>
        [JsonProperty("className")]
        public string ClassName { get; set; }

        /// <summary>
        /// The method.
        /// </summary>
        [JsonProperty("methodName")]
        public string MethodName { get; set; }

        /// <summary>
        /// The line in the source file.
        /// </summary>
        [JsonProperty("lineNumber")]
        public int? LineNumber { get; set; }

        /// <summary>
        /// The source file.
        /// </summary>
        [JsonProperty("fileName")]
        public string FileName { get; set; }
    }
}
