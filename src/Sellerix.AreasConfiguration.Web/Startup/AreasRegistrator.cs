/*
 * Finds area types by reflection and wires them into startup. Types that configure services are
 * created and run immediately. Area types are registered as transient services. After the app is
 * built, AreasConfigure runs every area's endpoint setup before any area's Execute step.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Sellerix.AreasConfiguration.Web.Startup;

public static class AreasRegistrator
{
    public static void RegisterAreas(this IServiceCollection services,
        IConfiguration configuration,
        string environmentName)
    {
        // Only assemblies already loaded at this point are scanned.
        var assemblies = AppDomain.CurrentDomain.GetAssemblies();

        Type type = typeof(IAreaConfigureServices);
        // Activator.CreateInstance needs a public parameterless constructor on each matching type,
        // and each instance is dropped after ConfigureServices returns.
        foreach (var registration in assemblies.SelectMany(s => s.GetTypes())
                     .Where(p => type.IsAssignableFrom(p) && !p.IsAbstract && !p.ContainsGenericParameters).ToArray())
        {
            (Activator.CreateInstance(registration) as IAreaConfigureServices)?.ConfigureServices(services, configuration, environmentName);
        }

        type = typeof(IAreaConfigure);
        foreach (var registration in assemblies.SelectMany(s => s.GetTypes())
                     .Where(p => type.IsAssignableFrom(p) && !p.IsAbstract && !p.ContainsGenericParameters).ToArray())
        {
            // Each concrete type is registered under the interface, so resolving the enumerable
            // gives one instance per type.
            services.AddTransient(type, registration);
        }

        services.AddTransient<AreasConfigure>();
    }

    public static void AreasConfigure(this WebApplication app)
    {
        // Disposing the scope also disposes any disposable areas it created.
        using var scope = app.Services.CreateScope();
        var cnf = scope.ServiceProvider.GetRequiredService<AreasConfigure>();
        cnf.UseEndpoints(app);
        cnf.Execute(app);
    }
}
