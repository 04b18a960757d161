/*
 * Holds the domain, user name and password that ImpersonateUser passes to LogonUser.
 */
namespace Midebex.Enterprise.StateManagement
{
    public class UserCredentials
    {
         public string Domain { get; set; }
         public string Username { get; set; }
         public string Password { get; set; }
    }
}
