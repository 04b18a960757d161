/*
 * Stand-in for the two Windows calls that WebState's ImpersonateUser makes (advapi32 LogonUser,
 * kernel32 CloseHandle), which Linux does not have. Mono loads this library for them through the
 * <dllmap> in Midebex.Enterprise.StateManagement.dll.config.
 *
 * LogonUser looks the account up among the machine's local accounts (the domain and password are
 * not checked here) and hands back its user id as the token, which is what Mono's WindowsIdentity
 * and WindowsIdentity.Impersonate take on Linux. An unknown account fails with
 * ERROR_LOGON_FAILURE as the last error (Mono reads errno for SetLastError).
 */
#include <errno.h>
#include <pwd.h>
#include <stdint.h>
#include <stddef.h>

#define ERROR_LOGON_FAILURE 1326

int LogonUser(const char *username, const char *domain, const char *password,
              int logonType, int logonProvider, intptr_t *token)
{
    struct passwd *account = username == NULL ? NULL : getpwnam(username);
    if (account == NULL)
    {
        *token = 0;
        errno = ERROR_LOGON_FAILURE;
        return 0;
    }
    *token = (intptr_t)account->pw_uid;
    return 1;
}

/* A user id needs no closing. */
int CloseHandle(intptr_t handle)
{
    return 1;
}
