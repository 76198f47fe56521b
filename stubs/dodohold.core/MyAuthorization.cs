// Stand-in for the maker's dodohold.core framework: token providers, and the filter that runs the default one.
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace dodohold.core;

public interface IAuthorizationProvider
{
    bool Authorize(HttpContext context);
}

public static class MyAuthorizationFactory
{
    public static IAuthorizationProvider? Default { get; private set; }

    public static void Register(IAuthorizationProvider provider, bool isDefault)
    {
        if (isDefault) Default = provider;
    }
}

public class MyAuthorizationFilter : IAuthorizationFilter
{
    public void OnAuthorization(AuthorizationFilterContext context)
    {
        if (MyAuthorizationFactory.Default?.Authorize(context.HttpContext) != true)
            context.Result = new UnauthorizedResult();
    }
}
