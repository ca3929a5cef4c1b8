/*
 * Entity Framework context holding the Identity tables for ApplicationUser plus one table per
 * DbSet; Program registers it scoped, so all services in one request share one instance.
 */
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Model.Identity;

namespace Model
{
    public class ApplicationDbContext : IdentityDbContext<ApplicationUser>
    {
        public ApplicationDbContext(DbContextOptions<ApplicationDbContext> options) : base(options)
        {
        }

        public DbSet<Website> Websites { get; set; }

        public DbSet<NotificationTemplate> NotificationTemplates { get; set; }

        public DbSet<UserNotification> UserNotifications { get; set; }

        public DbSet<UserNotificationWebsite> UserNotificationWebsites { get; set; }
    }
}
