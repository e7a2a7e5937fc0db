/*
 * Wraps HttpClient calls so each one sends an optional JSON body, asserts the response status and
 * returns the parsed body. Every verb helper goes through SendJsonAsync with the usual success
 * status as default: 201 for POST, 204 for DELETE, 200 otherwise; passing another status makes the
 * call a check of that refusal.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;

namespace Lordaren.InfraElevage.Tests;

/// <summary>
/// Appels JSON qui vérifient le statut de la réponse.
/// </summary>
public static class HttpExtensions
{
    /// <summary>
    /// The assert message carries method, URL, numeric status and raw body, so a failure shows what
    /// the server answered. An empty body, as with 204, yields a default JsonElement whose
    /// ValueKind is Undefined, and reading a property from it throws.
    /// </summary>
    public static async Task<JsonElement> SendJsonAsync(this HttpClient client, HttpMethod method, string url, object? body,
                                                        HttpStatusCode expected)
    {
        using var request = new HttpRequestMessage(method, url) { Content = body is null ? null : JsonContent.Create(body) };
        using var response = await client.SendAsync(request);
        var text = await response.Content.ReadAsStringAsync();
        Assert.True(expected == response.StatusCode, $"{method} {url}: {(int)response.StatusCode} {text}");
        return text.Length == 0 ? default : JsonDocument.Parse(text).RootElement.Clone();
    }

    public static Task<JsonElement> GetJsonAsync(this HttpClient client, string url, HttpStatusCode expected = HttpStatusCode.OK) =>
        client.SendJsonAsync(HttpMethod.Get, url, null, expected);

    public static Task<JsonElement> PostJsonAsync(this HttpClient client, string url, object body, HttpStatusCode expected = HttpStatusCode.Created) =>
        client.SendJsonAsync(HttpMethod.Post, url, body, expected);

    public static Task<JsonElement> PutJsonAsync(this HttpClient client, string url, object? body, HttpStatusCode expected = HttpStatusCode.OK) =>
        client.SendJsonAsync(HttpMethod.Put, url, body, expected);

    public static Task<JsonElement> PatchJsonAsync(this HttpClient client, string url, object? body, HttpStatusCode expected = HttpStatusCode.OK) =>
        client.SendJsonAsync(HttpMethod.Patch, url, body, expected);

    public static Task<JsonElement> DeleteJsonAsync(this HttpClient client, string url, HttpStatusCode expected = HttpStatusCode.NoContent) =>
        client.SendJsonAsync(HttpMethod.Delete, url, null, expected);

    /// <summary>
    /// Throws if the element has no id property or its value is not a number.
    /// </summary>
    public static int Id(this JsonElement element) => element.GetProperty("id").GetInt32();
}
