using System.Net;
using System.Text.Json;
using Dapper;
using dodohold.core;
using Microsoft.AspNetCore.Mvc.Testing;
using MySqlConnector;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace obrifen.core.tests;

/// <summary>
/// The program as it starts (WebApplicationFactory), with MariaDB, Redis and stubs/UnionApi from services.sh.
/// </summary>
public class Service : IDisposable
{
    /// <summary>
    /// This is the address of stubs/UnionApi, where tests aim pool endpoints and read recorded
    /// pushes.
    /// </summary>
    public const string StandIn = "http://127.0.0.1:5100";

    public WebApplicationFactory<Program> Factory { get; } = new();

    public HttpClient Client { get; }

    public Service()
    {
        Client = Factory.CreateClient();
        // Only Client carries the API token, and clients made from Factory start without it.
        Client.DefaultRequestHeaders.Add("token", AppSettings.Get("Tokens:API"));
        // Both percentages are set to 0 so that no conversion is dropped by chance, and
        // TaobaoTests resets its change.
        Db("UPDATE tk_config SET ignorePercentage=0, jdIgnorePercentage=0");
    }

    public void Dispose() => Factory.Dispose();

    public static void Db(string sql, object? param = null)
    {
        using var conn = new MySqlConnection(AppSettings.Get("ConnectionStrings:Default"));
        conn.Execute(sql, param);
    }

    public static T? One<T>(string sql, object? param = null)
    {
        using var conn = new MySqlConnection(AppSettings.Get("ConnectionStrings:Default"));
        return conn.QueryFirstOrDefault<T>(sql, param);
    }

    /// <summary>
    /// The parse log is written in the background: waits for the row of this oaid.
    /// </summary>
    public static dynamic LogRow(string table, string oaid)
    {
        // Polls up to 50 times at 100 ms, about 5 s, before failing.
        for (var i = 0; i < 50; i++)
        {
            var row = One<dynamic>($"SELECT * FROM {table} WHERE oaid=@oaid", new { oaid });
            if (row != null) return row;
            Thread.Sleep(100);
        }
        throw new Xunit.Sdk.XunitException($"no {table} row for {oaid}");
    }

    public async Task<(HttpStatusCode status, JsonElement data, string oaid)> Parse(string channel, string content)
    {
        // A fresh oaid per call finds this call's log row among rows left by earlier tests.
        var oaid = Guid.NewGuid().ToString("N");
        var answer = await Client.PostAsync("/api/union/parse", new FormUrlEncodedContent(
            new Dictionary<string, string> { ["channel"] = channel, ["content"] = content, ["oaid"] = oaid }));
        // Every answer, a 500 included, is read as JSON with a data field.
        var body = JsonDocument.Parse(await answer.Content.ReadAsStringAsync()).RootElement;
        return (answer.StatusCode, body.GetProperty("data"), oaid);
    }

    /// <summary>
    /// The field of each push that the stand-in received on /push/{kind}.
    /// </summary>
    public static async Task<string[]> Pushes(string kind, string field)
    {
        var list = JsonDocument.Parse(await new HttpClient().GetStringAsync($"{StandIn}/push/{kind}")).RootElement;
        return list.EnumerateArray().Select(push => push.GetProperty(field).GetString() ?? "").ToArray();
    }

    /// <summary>
    /// This is the prefix plus 8 hex characters, e.g. "jd-" followed by eight digits of a new Guid.
    /// </summary>
    public static string NewName(string prefix) => prefix + Guid.NewGuid().ToString("N")[..8];
}

[CollectionDefinition("service")]
public class ServiceCollection : ICollectionFixture<Service> { }
