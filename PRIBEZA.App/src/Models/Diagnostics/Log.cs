using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using PRIBEZA.App.Converters;

namespace PRIBEZA.App.Models.Diagnostics
{
    /// <summary>
    /// One diagnostic log entry. StringEnumConverter writes Type by name, so renaming a LogType
    /// member changes the JSON. Both timestamps are nullable and go through UtcDateTimeConverter.
    /// Fatal is a nullable bool, so an unset value differs from false. The exception and OS
    /// exception fields are optional, and nothing checks them against each other or against Type.
    /// </summary>
    public class Log
    {
        /// <summary>
        /// Gets or sets the log's unique identifier.
        /// </summary>
        /// <value>Log's unique identifier.</value>
        [JsonProperty("id")]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the type of the log.
        /// </summary>
        /// <value>Type of the log.</value>
        [JsonProperty("type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public LogType Type { get; set; }

        /// <summary>
        /// Gets or sets the time stamp.
        /// </summary>
        /// <value>Time stamp.</value>
        [JsonProperty(PropertyName = "timestamp")]
        [JsonConverter(typeof(UtcDateTimeConverter))]
        public DateTime? Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the application launch time stamp.
        /// </summary>
        /// <value>Application launch time stamp.</value>
        [JsonProperty(PropertyName = "appLaunchTimestamp")]
        [JsonConverter(typeof(UtcDateTimeConverter))]
        public DateTime? AppLaunchTimestamp { get; set; }

        /// <summary>
        /// Gets or sets the device information.
        /// </summary>
        /// <value>Device information.</value>
        [JsonProperty(PropertyName = "device")]
        public Device Device { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the error is fatal.
        /// </summary>
        /// <value>If <c>true</c>, the error is fatal.</value>
        [JsonProperty(PropertyName = "fatal")]
        public bool? Fatal { get; set; }

        /// <summary>
        /// Gets or sets the type of the exception.
        /// </summary>
        /// <value>Type of the exception.</value>
        [JsonProperty("exceptionType")]
        public string ExceptionType { get; set; }

        /// <summary>
        /// Gets or sets the exception reason.
        /// </summary>
        /// <value>Exception reason.</value>
        [JsonProperty("exceptionReason")]
        public string ExceptionReason { get; set; }

        /// <summary>
        /// Gets or sets the exception.
        /// </summary>
        /// <value>Exception.</value>
        [JsonProperty("exception")]
        public Exception Exception { get; set; }

        /// <summary>
        /// Gets or sets the binaries used by the application.
        /// </summary>
        /// <value>Binaries used by the application.</value>
        [JsonProperty(PropertyName = "binaries")]
        public IList<Binary> Binaries { get; set; }

        /// <summary>
        /// Gets or sets the process identifier.
        /// </summary>
        /// <value>Process identifier.</value>
        [JsonProperty(PropertyName = "processId")]
        public int? ProcessId { get; set; }

        /// <summary>
        /// Gets or sets the name of the process.
        /// </summary>
        /// <value>Name of the process.</value>
        [JsonProperty(PropertyName = "processName")]
        public string ProcessName { get; set; }

        /// <summary>
        /// Gets or sets the application path.
        /// </summary>
        /// <value>Application path.</value>
        [JsonProperty(PropertyName = "applicationPath")]
        public string ApplicationPath { get; set; }

        /// <summary>
        /// Gets or sets the type of the os exception.
        /// </summary>
        /// <value>Type of the os exception.</value>
        [JsonProperty(PropertyName = "osExceptionType")]
        public string OsExceptionType { get; set; }

        /// <summary>
        /// Gets or sets the os exception code.
        /// </summary>
        /// <value>The code of the os exception.</value>
        [JsonProperty(PropertyName = "osExceptionCode")]
        public string OsExceptionCode { get; set; }

        /// <summary>
        /// Gets or sets the os exception address.
        /// </summary>
        /// <value>The address of the os exception.</value>
        [JsonProperty(PropertyName = "osExceptionAddress")]
        public string OsExceptionAddress { get; set; }
    }
}
