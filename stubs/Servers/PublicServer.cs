// Stands in for the services the app calls without sign-in, the signed-in feedback form and the
// signed-in user's (empty) accounts and lodgments due: feedback (www.portal.example, and
// secure.portal.example's client form), help content (helpcontent.example) and codes tables
// (secure.portal.example).
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.StaticFiles;

namespace PRIBEZA.App.Servers
{
    /// <summary>
    /// Keeps what feedback sends in the data folder, and serves help content and
    /// codes tables from their folders.
    /// </summary>
    public static class PublicServer
    {
        /// <summary>
        /// Maps the public endpoints on their hosts.
        /// </summary>
        public static void Map(WebApplication app, Settings settings)
        {
            app.MapPost("/api/v1/UserFeedback", (HttpRequest request) => Feedback(request, settings, null)).RequireHost("www.portal.example");
            app.MapPost("/api/v1/Clients/TFN/{tfn}/UserFeedback", (HttpRequest request, string tfn) => Feedback(request, settings, tfn)).RequireHost("secure.portal.example");

            app.MapGet("/cdn/appcontent/ui/{**file}", (string file) => ServeFile(settings.HelpContent, file)).RequireHost("helpcontent.example");
            app.MapGet("/cdn/static-data/codes-tables/{**path}", (string path) => ServeFile(settings.CodesTables, path)).RequireHost("secure.portal.example");

            // the signed-in user has no accounts and no lodgments due
            app.MapGet("/api/v1/Clients/TFN/{tfn}/AccountSummaries", () => Results.Json(new { response = new { controlRecordsCount = 0, pagination = new { recordTotalCount = 0 }, accountSummaryDetails = Array.Empty<object>() } })).RequireHost("secure.portal.example");
            app.MapGet("/api/v1/Clients/TFN/{tfn}/LodgmentViews", () => Results.Json(new { response = new { lodgmentListDetails = Array.Empty<object>() } })).RequireHost("secure.portal.example");
        }

        /// <summary>
        /// Keeps the feedback under a receipt number and answers the receipt.
        /// </summary>
        private static async Task<IResult> Feedback(HttpRequest request, Settings settings, string tfn)
        {
            var receipt = DateTime.UtcNow.ToString("yyyyMMddHHmmssfff");
            await Store(request, Path.Combine(settings.Data, "feedback"), receipt, tfn);

            return Results.Json(new { response = new { receiptNumber = receipt } });
        }

        /// <summary>
        /// Writes the request's body, with when and from whom it came, to a file in the folder.
        /// </summary>
        private static async Task Store(HttpRequest request, string folder, string name, string tfn)
        {
            using var reader = new StreamReader(request.Body);
            var body = await reader.ReadToEndAsync();
            JsonNode content;
            try
            {
                content = JsonNode.Parse(body);
            }
            catch (JsonException)
            {
                content = body;
            }

            var record = new JsonObject
            {
                ["received"] = DateTime.UtcNow.ToString("o"),
                ["tfn"] = tfn,
                ["userAgent"] = request.Headers.UserAgent.ToString(),
                ["body"] = content
            };

            Directory.CreateDirectory(folder);
            await File.WriteAllTextAsync(Path.Combine(folder, name + ".json"), record.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }

        /// <summary>
        /// The file at this path under the folder, or 404.
        /// </summary>
        private static IResult ServeFile(string folder, string path)
        {
            var root = Path.GetFullPath(folder) + Path.DirectorySeparatorChar;
            var file = Path.GetFullPath(Path.Combine(root, path ?? string.Empty));
            if (!file.StartsWith(root) || !File.Exists(file))
            {
                return Results.NotFound();
            }

            return Results.File(file, new FileExtensionContentTypeProvider().TryGetContentType(file, out var contentType) ? contentType : "application/octet-stream");
        }
    }
}
