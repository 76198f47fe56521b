using Microsoft.AspNetCore.Mvc;

namespace obrifen.core;

[Route("api/union")]
public class UnionController : ControllerBase
{
    /// <summary>
    /// 统一转链
    /// </summary>
    [HttpGet("parse"), HttpPost("parse")]
    public Task<ActionResult> Parse(string? content, string? channel, string? oaid)
    {
        var ip = HttpContext.Connection.RemoteIpAddress?.ToString() ?? string.Empty;
        return UnionParseCore.UnionParseAsync(content ?? string.Empty, channel ?? string.Empty, ip, oaid ?? string.Empty);
    }
}
