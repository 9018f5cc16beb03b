// Stand-in for the browser page that hosts the game on Kongregate: answers the scripts the game hands
// Application.ExternalEval/ExternalCall as the page's kongregateUnitySupport and kongregate API would,
// by SendMessage back into the game. Env KONGREGATE_USER names the signed-in user (none: not signed in,
// so the API never loads). Kreds purchases are never paid here.
using System;
using System.Text.RegularExpressions;

namespace UnityEngine.Hosting
{
    public static class HostPage
    {
        public static void Install()
        {
            Host.ExternalEvalHandler = Eval;
            Host.ExternalCallHandler = Call;
        }

        // "userId|username|gameAuthToken", the page's kongregate.services answers.
        internal static string User()
        {
            string name = Environment.GetEnvironmentVariable("KONGREGATE_USER");
            return string.IsNullOrEmpty(name) ? null : "1|" + name + "|auth-" + name;
        }

        static void Eval(string script)
        {
            string user = User();
            if (user == null) return;
            Match init = Regex.Match(script, @"initAPI\('([^']*)', *'([^']*)'\)");
            Match send = Regex.Match(script, @"SendMessage\('([^']*)', *'([^']*)'");
            if (init.Success) Send(init.Groups[1].Value, init.Groups[2].Value, user);
            else if (script.Contains("addEventListener('login'") && send.Success) Send(send.Groups[1].Value, send.Groups[2].Value, user);
            else if (script.Contains("kongregate.mtx.purchaseItems") && send.Success) Send(send.Groups[1].Value, send.Groups[2].Value, "false"); // b.success: unpaid
            // requestUserItemList: nothing was ever paid for, so the list is empty and no callback runs.
        }

        static void Call(string name, object[] args)
        {
            if (name == "kongregate.stats.submit" && User() != null) Debug.Log("Kongregate stat " + args[0] + " submitted: " + args[1]);
        }

        static void Send(string target, string method, string arg)
        {
            GameObject go = GameObject.Find(target);
            if (go != null) go.SendMessage(method, arg);
        }
    }
}
