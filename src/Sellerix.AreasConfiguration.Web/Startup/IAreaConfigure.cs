/*
 * AreasRegistrator finds implementations of these contracts. Service registration runs before the
 * container is built, and endpoint and Execute hooks run after the app is built.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Sellerix.AreasConfiguration.Web.Startup;

public interface IAreaConfigure
{
    public void UseEndpoints(IApplicationBuilder app);
    public void Execute(IApplicationBuilder app);
}

public interface IAreaConfigureServices
{
    public void ConfigureServices(IServiceCollection services, IConfiguration configuration, string environmentName);
}
