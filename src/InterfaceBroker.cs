using Ixvera.Proglibs.Ipc2;
using Ixvera.Proglibs.Dus;

namespace Ixvera.IFace.Auditi
{
/// <summary>
/// Broker to handle the instantiation of a proxy/stub.
/// The methods in this class can be overridden to provide specialized behavior.
/// The stub related methods can be used to create a wrapper class around
/// the object created by the user. This allows the examination of methods
/// calls
/// </summary>
public class InterfaceBroker
{
	public virtual IProxy MakeAuditServiceProxy(int id, ConnectionHandler ch, IInterfaceBrokers brokers)
	{
		return new AuditServiceProxy(id, ch, brokers);
	}

	public virtual IStub MakeAuditServiceStub(object key, int id, ConnectionHandler ch, IInterfaceBrokers brokers, global::Ixvera.IFace.Auditi.IAuditService instance)
	{
		return new AuditServiceStub(key, id, ch, brokers, instance);
	}

	public virtual global::Ixvera.IFace.Auditi.IAuditService GetAuditServiceInstance(IStub stub)
	{
		// The stub must be an AuditServiceStub. Any other stub makes the cast yield null, and
		// reading Instance then throws.
		return (stub as AuditServiceStub).Instance;
	}
	public virtual IProxy MakeServerSessionProxy(int id, ConnectionHandler ch, IInterfaceBrokers brokers)
	{
		return new ServerSessionProxy(id, ch, brokers);
	}

	public virtual IStub MakeServerSessionStub(object key, int id, ConnectionHandler ch, IInterfaceBrokers brokers, global::Ixvera.IFace.Auditi.IServerSession instance)
	{
		return new ServerSessionStub(key, id, ch, brokers, instance);
	}

	public virtual global::Ixvera.IFace.Auditi.IServerSession GetServerSessionInstance(IStub stub)
	{
		// The same rule applies here: only a ServerSessionStub is accepted.
		return (stub as ServerSessionStub).Instance;
	}
	public virtual IProxy MakeSettingsProxy(int id, ConnectionHandler ch, IInterfaceBrokers brokers)
	{
		return new SettingsProxy(id, ch, brokers);
	}

	public virtual IStub MakeSettingsStub(object key, int id, ConnectionHandler ch, IInterfaceBrokers brokers, global::Ixvera.IFace.Auditi.ISettings instance)
	{
		return new SettingsStub(key, id, ch, brokers, instance);
	}

	public virtual global::Ixvera.IFace.Auditi.ISettings GetSettingsInstance(IStub stub)
	{
		// Only a SettingsStub is accepted here, for the same reason.
		return (stub as SettingsStub).Instance;
	}
}

public class InterfaceBrokers : IInterfaceBrokers
{
	/// <summary>
	/// Auditi has no setter, so the broker chosen here stays fixed for the life of this object.
	/// </summary>
	public InterfaceBrokers ()
	{
		Auditi = new global::Ixvera.IFace.Auditi.InterfaceBroker ();
	}

	public global::Ixvera.IFace.Auditi.InterfaceBroker Auditi { get; }
}


}
