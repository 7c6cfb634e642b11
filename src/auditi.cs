/*
 * Defines the contract for an audit logging service. IAuditService is the entry point: from a
 * client name it hands out an IServerSession for recording audit events, exporting and clearing
 * the log, or an ISettings for reading and writing settings. FunctionID gives every operation of
 * the three interfaces a number. Within each prefix group, those numbers follow the order in which
 * the interfaces declare their methods. The other enums are the typed values passed into the
 * session's log methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace Ixvera.IFace.Auditi
{
	/// <summary>
	/// Passed as the action argument of every LogEdit method, telling what was done to the named
	/// item; values are explicit, running 0 to 9.
	/// </summary>
	public enum ActionDetail
	{
	    Add = 0,
	    Modify = 1,
	    Delete = 2,
	    Restore = 3,
	    Install = 4,
	    Uninstall = 5,
	    Upload = 6,
	    Download = 7,
	    Configure = 8,
	    Open = 9
	}


	/// <summary>
	/// Taken by most log methods to record whether the event succeeded; only these two values
	/// exist.
	/// </summary>
	public enum EventOutcome
	{
	    Success = 0,
	    Failure = 1
	}


	/// <summary>
	/// Used only by LogRawMessage among the shown methods.
	/// </summary>
	public enum EventSeverity
	{
	    Low = 0,
	    Medium = 1,
	    High = 2,
	    Critical = 3
	}


	/// <summary>
	/// Return type of GetAuditlogFile, the only session method that reports a result rather than
	/// returning void.
	/// </summary>
	public enum FileResult
	{
	    NoError = 0,
	    WriteError = 1
	}


	/// <summary>
	/// One entry per operation, prefixed by the interface it belongs to. The session entries from
	/// UNREGISTER (5) to EDIT_WEBDAV_CONFIGURATION (41) match the IServerSession methods one for
	/// one, in declaration order. Values are explicit, so editing one changes the number that
	/// anything consuming these IDs sees.
	/// </summary>
	public enum FunctionID
	{
	    /// <summary>
	    /// The double-underscore entries (_CONNECT, _REMOVE_REF) have no matching method in the
	    /// interfaces here.
	    /// </summary>
	    AUDITSERVICE__CONNECT = 0,
	    AUDITSERVICE__REMOVE_REF = 1,
	    AUDITSERVICE_REGISTER_CLIENT = 2,
	    AUDITSERVICE_GET_SETTINGS_SERVER = 3,
	    SERVERSESSION__REMOVE_REF = 4,
	    SERVERSESSION_UNREGISTER = 5,
	    SERVERSESSION_GET_AUDITLOG_FILE = 6,
	    SERVERSESSION_CLEAR_AUDITLOG = 7,
	    SERVERSESSION_LOG_LOGIN = 8,
	    SERVERSESSION_LOG_LOGOUT = 9,
	    SERVERSESSION_LOG_SEND_USER_PASSWORD_RESET_EMAIL = 10,
	    SERVERSESSION_LOG_EDIT_USER_PASSWORD = 11,
	    SERVERSESSION_LOG_EDIT_DOMAIN_CONFIGURATION = 12,
	    SERVERSESSION_LOG_EDIT_USER_CONFIGURATION = 13,
	    SERVERSESSION_LOG_EDIT_GROUP_CONFIGURATION = 14,
	    SERVERSESSION_LOG_EDIT_OPERATOR_PANEL_CONFIGURATION = 15,
	    SERVERSESSION_LOG_EDIT_WORKFLOW_CONFIGURATION = 16,
	    SERVERSESSION_LOG_EDIT_HOTFOLDER_CONFIGURATION = 17,
	    SERVERSESSION_LOG_EDIT_SECURE_DOCBOX_CONFIGURATION = 18,
	    SERVERSESSION_LOG_EDIT_COPY_DESTINATION_CONFIGURATION = 19,
	    SERVERSESSION_LOG_EDIT_SCAN_PROFILES_CONFIGURATION = 20,
	    SERVERSESSION_LOG_EDIT_SMB_CONFIGURATION = 21,
	    SERVERSESSION_LOG_EDIT_FONT_CONFIGURATION = 22,
	    SERVERSESSION_LOG_EDIT_REMOTE_MANAGER_CONFIGURATION = 23,
	    SERVERSESSION_LOG_EDIT_BACKUPS = 24,
	    SERVERSESSION_LOG_EDIT_TRUSTED_CERTIFICATES = 25,
	    SERVERSESSION_LOG_EDIT_IPSEC_CONFIGURATION = 26,
	    SERVERSESSION_LOG_EDIT_SYSTEM_UPDATES = 27,
	    SERVERSESSION_LOG_EDIT_REMOTE_UPDATES = 28,
	    SERVERSESSION_LOG_EDIT_WINDOWS_UPDATES = 29,
	    SERVERSESSION_LOG_PASSWORD_CHANGE = 30,
	    SERVERSESSION_LOG_CONFIGURATION_CHANGED = 31,
	    SERVERSESSION_LOG_ACTION_TRIGGERED = 32,
	    SERVERSESSION_LOG_SYSTEM_SECURE_WIPE = 33,
	    SERVERSESSION_LOG_REINSTALLATION_CONFIRMED = 34,
	    SERVERSESSION_LOG_SYSTEM_REINSTALLED = 35,
	    SERVERSESSION_LOG_SYSTEM_STATUS_CHANGED = 36,
	    SERVERSESSION_LOG_JOB_STATUS_CHANGED = 37,
	    SERVERSESSION_LOG_JOB_ACTION = 38,
	    SERVERSESSION_LOG_INTEGRITY_GUARD_TRIGGERED = 39,
	    SERVERSESSION_LOG_RAW_MESSAGE = 40,
	    /// <summary>
	    /// Sits after RAW_MESSAGE because LogEditWebdavConfiguration is the last method declared on
	    /// IServerSession.
	    /// </summary>
	    SERVERSESSION_LOG_EDIT_WEBDAV_CONFIGURATION = 41,
	    SETTINGS__REMOVE_REF = 42,
	    SETTINGS_GET_SETTING = 43,
	    SETTINGS_SET_SETTING = 44,
	    SETTINGS_GET_POSSIBLE_VALUES = 45
	}


	/// <summary>
	/// Passed to LogJobAction, which applies one action to a whole list of jobs.
	/// </summary>
	public enum JobAction
	{
	    Print = 0,
	    Scan = 1,
	    Copy = 2,
	    Delete = 3
	}


	/// <summary>
	/// Passed to LogJobStatusChanged, which, unlike LogJobAction, takes a single Job and no
	/// requesting user.
	/// </summary>
	public enum JobStatus
	{
	    Printing = 0,
	    Printed = 1,
	    Stored = 2,
	    Removed = 3
	}


	/// <summary>
	/// Sole argument of LogSystemReinstalled.
	/// </summary>
	public enum ReinstallReason
	{
	    Upgrade = 0,
	    Downgrade = 1,
	    Recovery = 2,
	    WindowsUpdate = 3
	}


	/// <summary>
	/// Both methods take a client name string; one yields an audit session, the other a settings
	/// object.
	/// </summary>
	public interface IAuditService
	{
	/// <summary>
	/// Register an audit session as a service client. This will return a session instance
	/// that can be used by the service client to communicate with the service related
	/// to audit log actions.
	/// </summary>
	/// <param name="name">Name of the service client.</param>
	/// <returns>New session instance for the service client.</returns>
	IServerSession RegisterClient(System.String name);
	/// <summary>
	/// Mirrors RegisterClient's name parameter but returns an ISettings instead of an
	/// IServerSession.
	/// </summary>
	ISettings GetSettingsServer(System.String name);
	}


	/// <summary>
	/// Exposes a single read-only property.
	/// </summary>
	public interface IInterfaceBrokers
	{
	InterfaceBroker Auditi { get; }
	}


	public interface IServerSession
	{
	/// <summary>
	/// The service client will unregister from the service which will invalidate the session instance.
	/// The session instance can no longer be used after this action. The session instance can only be
	/// created again by registering the session again.
	/// </summary>
	void Unregister();
	/// <summary>
	/// This will create the audit log file in secure temporary storage.
	/// </summary>
	/// <returns>Result of the method call.</returns>
	FileResult GetAuditlogFile(UserIdentification requestedBy, System.String filepath);
	/// <summary>
	/// Clear the audit log entries that exist.
	/// </summary>
	void ClearAuditlog(UserIdentification requestedBy);
	/// <summary>
	/// The only log method that carries a free-text warnings string alongside the user and outcome.
	/// </summary>
	void LogLogin(UserIdentification user, System.String warnings, EventOutcome outcome);
	void LogLogout(UserIdentification user, EventOutcome outcome);
	/// <summary>
	/// Identifies the affected account by email address, with the requesting user passed
	/// separately.
	/// </summary>
	void LogSendUserPasswordResetEmail(System.String emailAddress, UserIdentification requestedBy, EventOutcome outcome);
	void LogEditUserPassword(UserIdentification requestedBy, EventOutcome outcome);
	/// <summary>
	/// This and the other LogEdit methods share one signature: requesting user, name of the edited
	/// item, action, outcome. They differ only in which configuration area they record.
	/// </summary>
	void LogEditDomainConfiguration(UserIdentification requestedBy, System.String name, ActionDetail action, EventOutcome outcome);
	void LogEditUserConfiguration(UserIdentification requestedBy, System.String name, ActionDetail action, EventOutcome outcome);
	void LogEditGroupConfiguration(UserIdentification requestedBy, System.String name, ActionDetail action, EventOutcome outcome);
	void LogEditOperatorPanelConfiguration(UserIdentification requestedBy, System.String name, ActionDetail action, EventOutcome outcome);
	void LogEditWorkflowConfiguration(UserIdentification requestedBy, System.String name, ActionDetail action, EventOutcome outcome);
	void LogEditHotfolderConfiguration(UserIdentification requestedBy, System.String name, ActionDetail action, EventOutcome outcome);
	void LogEditSecureDocboxConfiguration(UserIdentification requestedBy, System.String name, ActionDetail action, EventOutcome outcome);
	void LogEditCopyDestinationConfiguration(UserIdentification requestedBy, System.String name, ActionDetail action, EventOutcome outcome);
	void LogEditScanProfilesConfiguration(UserIdentification requestedBy, System.String name, ActionDetail action, EventOutcome outcome);
	void LogEditSmbConfiguration(UserIdentification requestedBy, System.String name, ActionDetail action, EventOutcome outcome);
	void LogEditFontConfiguration(UserIdentification requestedBy, System.String name, ActionDetail action, EventOutcome outcome);
	void LogEditRemoteManagerConfiguration(UserIdentification requestedBy, System.String name, ActionDetail action, EventOutcome outcome);
	void LogEditBackups(UserIdentification requestedBy, System.String name, ActionDetail action, EventOutcome outcome);
	void LogEditTrustedCertificates(UserIdentification requestedBy, System.String name, ActionDetail action, EventOutcome outcome);
	void LogEditIpsecConfiguration(UserIdentification requestedBy, System.String name, ActionDetail action, EventOutcome outcome);
	void LogEditSystemUpdates(UserIdentification requestedBy, System.String name, ActionDetail action, EventOutcome outcome);
	void LogEditRemoteUpdates(UserIdentification requestedBy, System.String name, ActionDetail action, EventOutcome outcome);
	void LogEditWindowsUpdates(UserIdentification requestedBy, System.String name, ActionDetail action, EventOutcome outcome);
	void LogPasswordChange(UserIdentification user, EventOutcome outcome);
	/// <summary>
	/// Records a batch of changed items in one call and carries no outcome, unlike the LogEdit
	/// methods.
	/// </summary>
	void LogConfigurationChanged(UserIdentification requestedBy, List<ChangedItem> items);
	void LogActionTriggered(UserIdentification requestedBy, EventOutcome outcome, System.String actionId);
	void LogSystemSecureWipe(UserIdentification requestedBy);
	/// <summary>
	/// This and the later methods without a UserIdentification parameter record system-side events,
	/// so no requesting user is attached.
	/// </summary>
	void LogReinstallationConfirmed();
	void LogSystemReinstalled(ReinstallReason reason);
	void LogSystemStatusChanged(System.String item, System.String status);
	void LogJobStatusChanged(Job item, JobStatus status);
	void LogJobAction(UserIdentification requestedBy, List<Job> items, JobAction action);
	void LogIntegrityGuardTriggered();
	/// <summary>
	/// Takes the server time as a string instead of a date type, plus an explicit severity.
	/// </summary>
	void LogRawMessage(System.String rawMessage, System.String serverTime, EventSeverity severity);
	void LogEditWebdavConfiguration(UserIdentification requestedBy, System.String name, ActionDetail action, EventOutcome outcome);
	}


	public interface ISettings
	{
	/// <summary>
	/// Reads several keys in one call and returns SettingItem objects; SetSetting accepts the same
	/// item type back, and GetPossibleValues works on a single key.
	/// </summary>
	List<SettingItem> GetSetting(List<System.String> keys);
	void SetSetting(List<SettingItem> items);
	PossibleValues GetPossibleValues(System.String key);
	}
}
