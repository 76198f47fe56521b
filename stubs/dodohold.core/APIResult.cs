// Stand-in for the maker's dodohold.core framework: the API answer, {"code":…,"data":…} with that code as HTTP status.
using Microsoft.AspNetCore.Mvc;

namespace dodohold.core;

public enum APIResultCodeEnum
{
    Success = 200,
    Fail = 500,
}

public class APIResult : ObjectResult
{
    public APIResult(object? data, APIResultCodeEnum code = APIResultCodeEnum.Success)
        : base(new { code = (int)code, data }) => StatusCode = (int)code;
}
