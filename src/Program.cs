/*
 * Starts the API: binds settings, registers the SQLite context, Identity, JWT bearer checks and
 * the services, then makes sure the database exists and adds a first user when there are none,
 * before serving controllers.
 */
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.Tokens;
using Model;
using Model.Identity;
using Service;
using Service.Contract;
using System.Linq;
using System.Text;
using WebMonitoringAPI.Model;

var builder = WebApplication.CreateBuilder(args);
var appSettings = builder.Configuration.GetSection("AppSettings");
builder.Services.Configure<AppSettings>(appSettings);
builder.Services.AddDbContext<ApplicationDbContext>(options => options.UseSqlite(builder.Configuration.GetConnectionString("DefaultConnection")));
builder.Services.AddIdentityCore<ApplicationUser>().AddEntityFrameworkStores<ApplicationDbContext>().AddDefaultTokenProviders();
// The key is built from the same JwtKey bytes TokenService signs with, so tokens validate only
// while both read one setting; issuer and audience go unchecked, and TokenService sets neither.
builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(options =>
{
    options.TokenValidationParameters = new TokenValidationParameters
    {
        ValidateIssuer = false,
        ValidateAudience = false,
        IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(appSettings["JwtKey"]))
    };
});
builder.Services.AddScoped<ITokenService, TokenService>();
builder.Services.AddScoped<IWorkFlowEmailService, WorkFlowEmailService>();
builder.Services.AddScoped<IWebsiteMonitoringService, WebsiteMonitoringService>();
builder.Services.AddScoped<INotificationTemplateService, NotificationTemplateService>();
builder.Services.AddScoped<IUserNotificationService, UserNotificationService>();
builder.Services.AddScoped<IDashboardService, DashboardService>();
builder.Services.AddControllers();

var app = builder.Build();
// The context and UserManager are scoped, so they are resolved from a scope made for this start-up
// work and disposed after it.
using (var scope = app.Services.CreateScope())
{
    // The schema must exist before userManager.Users is queried below.
    scope.ServiceProvider.GetRequiredService<ApplicationDbContext>().Database.EnsureCreated();
    var userManager = scope.ServiceProvider.GetRequiredService<UserManager<ApplicationUser>>();
    if (!userManager.Users.Any())
    {
        // The FirstUser section binds onto ApplicationUser by matching key names, and its Password
        // key goes in separately so Identity stores a hash.
        var firstUser = app.Configuration.GetSection("FirstUser");
        await userManager.CreateAsync(firstUser.Get<ApplicationUser>(), firstUser["Password"]);
    }
}

app.MapControllers();
app.Run();
