/*
 * Adds an area that registers one Greeting built from the "Greeting" setting and the environment
 * name, maps GET /greet/{name} to reply with that injected Greeting's text, the name and the
 * environment, and logs a line when the area executes.
 */
using Sellerix.AreasConfiguration.Web.Startup;

namespace AreasExample;

public record Greeting(string Text, string EnvironmentName);

public class GreetingArea : IAreaConfigure, IAreaConfigureServices
{
    public void ConfigureServices(IServiceCollection services, IConfiguration configuration, string environmentName)
    {
        services.AddSingleton(new Greeting(configuration["Greeting"], environmentName));
    }

    public void UseEndpoints(IApplicationBuilder app)
    {
        app.UseEndpoints(endpoints => endpoints.MapGet("/greet/{name}",
            (string name, Greeting greeting) => $"{greeting.Text}, {name} ({greeting.EnvironmentName})"));
    }

    public void Execute(IApplicationBuilder app)
    {
        app.ApplicationServices.GetRequiredService<ILogger<GreetingArea>>().LogInformation("Greeting area started");
    }
}
