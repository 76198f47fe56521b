using dodohold.core;
using obrifen.core;

var builder = WebApplication.CreateBuilder(args);
builder.Services.Init();
builder.Services.AddControllers(options => options.Filters.Add<MyAuthorizationFilter>());

var app = builder.Build();
app.MapControllers();
app.Run();
