// Stand-in for the maker's dodohold.core framework: the settings reader (appsettings.json, then environment variables).
using Microsoft.Extensions.Configuration;

namespace dodohold.core;

public static class AppSettings
{
    private static readonly IConfiguration _config = new ConfigurationBuilder()
        .SetBasePath(AppContext.BaseDirectory)
        .AddJsonFile("appsettings.json", optional: true)
        .AddEnvironmentVariables()
        .Build();

    public static string Get(string key) => _config[key] ?? string.Empty;
}
