using dodohold.core;

namespace obrifen.core;

/// <summary>
/// token 与 Tokens:App 相同的请求通过
/// </summary>
public class AppProvider : IAuthorizationProvider
{
    public bool Authorize(HttpContext context) => context.Request.Headers["token"] == AppSettings.Get("Tokens:App");
}
