/*
 * Tests area startup on a real WebApplication from Build, which sets the Value setting to "v" and
 * registers areas with environment "Test". The tests check service registration, endpoint mapping
 * followed by Execute, and the wrapped error raised when routing is missing. BaseArea and
 * GenericArea<T> give the scan an abstract type and an open generic type, which the single-area
 * check expects to be skipped.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Sellerix.AreasConfiguration.Web.Startup;
using Xunit;

namespace Sellerix.AreasConfiguration.Web.Tests;

public record Setting(string Value, string EnvironmentName);

public class TestArea : IAreaConfigure, IAreaConfigureServices
{
    public void ConfigureServices(IServiceCollection services, IConfiguration configuration, string environmentName) =>
        services.AddSingleton(new Setting(configuration["Value"], environmentName));

    public void UseEndpoints(IApplicationBuilder app) =>
        app.UseEndpoints(e => e.MapGet("/{id}", (string id, Setting s) => $"{id} {s.Value} {s.EnvironmentName}"));

    public void Execute(IApplicationBuilder app) => app.Properties["executed"] = true;
}

public abstract class BaseArea : TestArea;

public class GenericArea<T> : TestArea;

public class AreasTests
{
    private static WebApplication Build()
    {
        var builder = WebApplication.CreateBuilder();
        builder.Configuration["Value"] = "v";
        builder.Services.RegisterAreas(builder.Configuration, "Test");
        return builder.Build();
    }

    [Fact]
    public void RegisterAreas_ConfiguresServicesAndRegistersAreas()
    {
        using var app = Build();
        Assert.Equal(new Setting("v", "Test"), app.Services.GetRequiredService<Setting>());
        Assert.IsType<TestArea>(Assert.Single(app.Services.GetServices<IAreaConfigure>()));
    }

    [Fact]
    public async Task AreasConfigure_MapsEndpointsThenExecutes()
    {
        await using var app = Build();
        app.UseRouting();
        app.AreasConfigure();
        Assert.True((bool)((IApplicationBuilder)app).Properties["executed"]!);
        // Port 0 lets the OS pick a free port; after StartAsync, Urls holds the bound address read
        // below.
        app.Urls.Add("http://127.0.0.1:0");
        await app.StartAsync();
        // The id "a", Value "v" and environment "Test" give "a v Test".
        Assert.Equal("a v Test", await new HttpClient().GetStringAsync(app.Urls.Single() + "/a"));
    }

    [Fact]
    public void AreasConfigure_NamesStepAndAreaThatFailed()
    {
        using var app = Build();
        // UseRouting is not called here, so endpoint mapping throws InvalidOperationException,
        // which AreasConfigure is expected to wrap.
        var ex = Assert.Throws<Exception>(app.AreasConfigure);
        Assert.Equal($"Failed to Configure.UseEndpoints Area='{typeof(TestArea).FullName}'", ex.Message);
        Assert.IsType<InvalidOperationException>(ex.InnerException);
    }
}
