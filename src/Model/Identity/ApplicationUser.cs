/*
 * Identity user plus names and a Status; the tests expect status 2 to block login.
 */
using Microsoft.AspNetCore.Identity;

namespace Model.Identity
{
    public class ApplicationUser : IdentityUser
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public int Status { get; set; }
    }
}
