/*
 * Runs an audit server and its client in one process: a DispatchProxy acts as the server, printing
 * every call and returning fixed answers, while the client registers, logs two events, reads a
 * setting and its possible values, then tears everything down in reverse order of setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ixvera.IFace.Auditi;

// A caller's part in one process: a back end serves its own audit service, a client uses it.
var service = ExampleService.Create<IAuditService>();
AuditServiceConnector.RegisterServer(service);

IAuditService audit = AuditServiceConnector.Connect();
IServerSession session = audit.RegisterClient("example client");
var user = new UserIdentification { UserPrincipalName = "alice@example.org", HostAddress = "workstation-7" };
session.LogLogin(user, "", EventOutcome.Success);
session.LogEditWorkflowConfiguration(user, "scan to mail", ActionDetail.Modify, EventOutcome.Success);

ISettings settings = audit.GetSettingsServer("example client");
List<SettingItem> items = settings.GetSetting(new List<string> { "retention.days" });
Console.WriteLine("client got: " + string.Join(", ", items.Select(item => item.Key + "=" + item.Value)));
PossibleValues possible = settings.GetPossibleValues("retention.days");
Console.WriteLine("client got possible values: " + string.Join(" | ", possible.Values.Select(values => string.Join(",", values))));

session.Unregister();
AuditServiceConnector.Disconnect(audit);
AuditServiceConnector.UnregisterServer();

/// <summary>The example's own audit service: prints each call it receives and answers settings.</summary>
public class ExampleService : DispatchProxy
{
    public static T Create<T>() where T : class
    {
        return Create<T, ExampleService>();
    }

    /// <summary>
    /// Every interface method on any proxy made here arrives in this one method, so answers are
    /// chosen by method name alone and unlisted methods return null.
    /// </summary>
    protected override object Invoke(MethodInfo method, object[] args)
    {
        Console.WriteLine("server got: " + method.Name + "(" + string.Join(", ", args.Select(Show)) + ")");
        switch (method.Name)
        {
        // Sessions and settings are proxies of this class too, so their calls also print and
        // dispatch here.
        case "RegisterClient": return Create<IServerSession>();
        case "GetSettingsServer": return Create<ISettings>();
        case "GetSetting": return new List<SettingItem> { new SettingItem { Key = "retention.days", Value = "90" } };
        // The initializer adds one list to the Values collection that PossibleValues already
        // holds.
        case "GetPossibleValues": return new PossibleValues { Values = { new List<string> { "30", "90", "365" } } };
        default: return null;
        }
    }

    static object Show(object argument)
    {
        // Lists print as bracketed items because their ToString gives only the type name.
        return argument is IEnumerable<string> list ? "[" + string.Join(", ", list) + "]" : argument;
    }
}
