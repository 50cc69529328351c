/*
 * Maps the JSON of App Center crash logs to objects. Logs wraps the report list found under
 * "logs". Each AppCenterCrashErrorReport describes one crash with its exception, device, binaries
 * and timing. CrashException nests through InnerExceptions.
 */
using Microsoft.AppCenter;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace PRIBEZA.App.Models
{
    public class Logs
    {
        [JsonProperty("logs")]
        public List<AppCenterCrashErrorReport> AppCenterCrashErrorReportList { get; set; }
    }

    public class AppCenterCrashErrorReport
    {
        [JsonProperty("exception")]
        public CrashException Exception { get; set; }

        [JsonProperty("processId")]
        public int ProcessId { get; set; }

        [JsonProperty("userId")]
        public string UserId { get; set; }

        /// <summary>
        /// DateTimeOffset keeps the offset carried by the JSON timestamp, unlike a plain DateTime.
        /// </summary>
        [JsonProperty("timeStamp")]
        public DateTimeOffset TimeStamp { get; set; }

        [JsonProperty("fatal")]
        public bool Fatal { get; set; }

        [JsonProperty("processName")]
        public string ProcessName { get; set; }

        [JsonProperty("appLaunchTimestamp")]
        public DateTimeOffset AppLaunchTimestamp { get; set; }

        [JsonProperty("device")]
        public Device Device { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("binaries")]
        public List<Binary> Binaries { get; set; }

        /// <summary>
        /// These last four properties have no JsonProperty attribute. Newtonsoft.Json binds them by
        /// property name, matching case-insensitively on deserialization.
        /// </summary>
        public string ApplicationPath { get; set; }

        public string OsExceptionType { get; set; }

        public int OsExceptionCode { get; set; }

        public string OsExceptionAddress { get; set; }
    }

    public class CrashException
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("stackTrace")]
        public string StackTrace { get; set; }

        [JsonProperty("wrapperSdkName")]
        public string WrapperSdkName { get; set; }

        [JsonProperty("frames")]
        public List<Frame> Frames { get; set; }

        /// <summary>
        /// Reusing CrashException here lets nested exceptions form a tree of any depth.
        /// </summary>
        [JsonProperty("innerExceptions")]
        public List<CrashException> InnerExceptions { get; set; }
    }

    /// <summary>
    /// One stack frame of a crash. With no JsonProperty attributes, its properties also bind by
    /// name.
    /// </summary>
    public class Frame
    {
        public string Address { get; set; }

        public string Code { get; set; }

        public string ClassName { get; set; }

        public string MethodName { get; set; }

        public int LineNumber { get; set; }

        public string FileName { get; set; }
    }
}
