/*
 * Helpers for copying objects between model types and building the reset-password link.
 */
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;

namespace Utility
{
    public static class Extensions
    {
        public static T ToType<T>(this object source)
        {
            // A JSON round trip: same-named properties are copied, others keep the target's
            // defaults.
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source));
        }

        public static string ResetPasswordCallbackLink(IUrlHelper urlHelper, string url, string userId, string code, string scheme)
        {
            return url + "?userId=" + Uri.EscapeDataString(userId) + "&code=" + Uri.EscapeDataString(code);
        }
    }
}
