/*
 * Registers area services before Build, then configures areas after UseRouting, which their
 * endpoint mapping needs.
 */
using Sellerix.AreasConfiguration.Web.Startup;

var builder = WebApplication.CreateBuilder(args);
builder.Services.RegisterAreas(builder.Configuration, builder.Environment.EnvironmentName);
var app = builder.Build();
app.UseRouting();
app.AreasConfigure();
app.Run();
