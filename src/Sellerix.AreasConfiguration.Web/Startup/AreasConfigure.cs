/*
 * Each method makes one pass over the injected areas in their injection order and calls one hook
 * on each area. The first failure stops the pass and is rethrown with the hook name and the
 * failing area's full type name.
 */
using Microsoft.AspNetCore.Builder;

namespace Sellerix.AreasConfiguration.Web.Startup;

public class AreasConfigure
{
    private readonly IReadOnlyList<IAreaConfigure> _areaRegistrations;

    public AreasConfigure(IEnumerable<IAreaConfigure> areaRegistrations)
    {
        // The sequence is copied once, so both passes see the same areas in the same order.
        _areaRegistrations = areaRegistrations.ToArray();
    }

    public void UseEndpoints(IApplicationBuilder app)
    {
        foreach (var registration in _areaRegistrations)
        {
            try
            {
                registration.UseEndpoints(app);
            }
            catch (Exception ex)
            {
                // The original exception is kept as InnerException, and areas after the failing
                // one are skipped.
                throw new Exception($"Failed to Configure.{nameof(UseEndpoints)} Area='{registration.GetType().FullName}'", ex);
            }
        }
    }

    public void Execute(IApplicationBuilder app)
    {
        foreach (var registration in _areaRegistrations)
        {
            try
            {
                registration.Execute(app);
            }
            catch (Exception ex)
            {
                throw new Exception($"Failed to Configure.{nameof(Execute)} Area='{registration.GetType().FullName}'", ex);
            }
        }
    }
}
