/*
 * Hosts the tunnel gas application and Entity Framework Core modules on an in-memory SQLite
 * database. Start signs in a principal holding every name in AllPermissions, then builds and
 * initializes the application, optionally letting the caller add services first. ConfigureServices
 * opens the connection that the DbContext options use, and initialization creates the schema on
 * it.
 */
using System.Security.Claims;
using Microsoft.Data.Sqlite;
using Zalvotia.Ics.TunnelGas.EntityFrameworkCore;

namespace Zalvotia.Ics.TunnelGas.Example;

/// <summary>A host of the module: SQLite in memory over one open connection.</summary>
[DependsOn(typeof(TunnelGasApplicationModule), typeof(TunnelGasEntityFrameworkCoreModule))]
public class TunnelGasExampleModule : AbpModule
{
    /// <summary>
    /// Three names times four suffixes give twelve entries, such as
    /// "TunnelGas.TunnelGasArea.Create", plus three more for fifteen.
    /// </summary>
    public static readonly string[] AllPermissions =
    [
        .. new[] { "Area", "AreaNode", "NodeType" }.SelectMany(name => new[] { "", ".Create", ".Update", ".Delete" }.Select(action => $"TunnelGas.TunnelGas{name}{action}")),
        "TunnelGas.TunnelGasRecord", "TunnelGas.TunnelGasAlarmRecord", "TunnelGas.TunnelGasAlarmRecord.Close"
    ];

    /// <summary>Starts the application, telemetry off, and signs in a user with all permissions.</summary>
    public static IAbpApplicationWithInternalServiceProvider Start(Action<IServiceCollection> services = null)
    {
        Environment.SetEnvironmentVariable("Abp__Telemetry__IsEnabled", "false");
        SignIn(AllPermissions);
        var application = AbpApplicationFactory.Create<TunnelGasExampleModule>(options => services?.Invoke(options.Services));
        application.Initialize();
        return application;
    }

    /// <summary>The sign-in stand-in: the user of this async flow holds these permissions.</summary>
    public static void SignIn(params string[] permissions) =>
        Thread.CurrentPrincipal = new ClaimsPrincipal(new ClaimsIdentity(permissions.Select(p => new Claim("Permission", p))));

    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // An in-memory SQLite database lasts only while its connection stays open, so this
        // connection is opened here and never closed.
        var connection = new SqliteConnection("Data Source=:memory:");
        connection.Open();
        Configure<AbpDbContextOptions>(options => options.Configure(builder => builder.UseSqlite(connection)));
    }

    /// <summary>
    /// EnsureCreated builds the tables on that open connection before Start returns.
    /// </summary>
    public override void OnApplicationInitialization(ApplicationInitializationContext context) =>
        context.ServiceProvider.GetRequiredService<TunnelGasDbContext>().Database.EnsureCreated();
}
