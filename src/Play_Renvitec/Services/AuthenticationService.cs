/*
 * Static sign-in state shared app-wide, and LoginPage sets both values on sign-in.
 */
namespace Play_Renvitec.Services
{
    public static class AuthenticationService
    {
        public static bool IsAuthenticated { get; set; }
        public static int? UserId { get; set; }
    }
}
