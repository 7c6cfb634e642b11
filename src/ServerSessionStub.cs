/*
 * Serves IServerSession calls that arrive as byte streams, on the side that holds the real
 * implementation. Receive skips the module byte and reads the method number. It then decodes that
 * method's arguments in wire order, hands the request stream back to the connection with Free and
 * calls the wrapped Instance. The reply stream is empty for every handled method except
 * GetAuditlogFile, whose FileResult is encoded into it, and it stays null for an unknown method
 * number. A reference count starts at one. A remove-ref request is routed through the connection
 * handler, while DecreaseReferenceCount subtracts directly and asserts the count stays
 * non-negative.
 */
using System.Collections.Generic;
using Ixvera.Proglibs.Ipc2;

namespace Ixvera.IFace.Auditi
{
    /// <summary>Stub implementation for ServerSession</summary>
    internal class ServerSessionStub : IStub
    {
        /// <summary>
        /// Id the connection returns for the "auditi" module name. It is looked up once in the
        /// constructor and not changed afterwards.
        /// </summary>
        private readonly byte mModuleId;
        /// <summary>
        /// Connection this stub was built with. Remove-ref requests go back through it via
        /// DecreaseStubReferenceCount rather than adjusting mReferenceCount here. Receive itself
        /// uses the handler passed in as its ch argument for all decoding and allocation.
        /// </summary>
        private readonly ConnectionHandler mConnection;
        /// <summary>
        /// Brokers passed to every decoder that takes them: the UserIdentification, ChangedItems,
        /// Job and Jobs marshallers. The string, outcome, ActionDetail and other enum-like decoders
        /// are called without brokers.
        /// </summary>
        private readonly IInterfaceBrokers mBrokers;

        /// <summary>
        /// Set to one at construction. IncreaseReferenceCount adds one per call and
        /// DecreaseReferenceCount subtracts the given amount, so two increases followed by a
        /// decrease of 3 bring it from 1 to 3 and back to 0.
        /// </summary>
        private int mReferenceCount = 1;

        /// <summary>Initializes a new instance of the ServerSessionStub class.</summary>
        /// <param name="key">A pointer to the serverSession instance.</param>
        /// <param name="id">The assigned identifier.</param>
        /// <param name="ch">The handler which manages the connection.</param>
        /// <param name="brokers">The interface brokers used to retrieve implementation.</param>
        /// <param name="instance">The interface instance to wrap.</param>
        internal ServerSessionStub(object key, int id, ConnectionHandler ch, IInterfaceBrokers brokers, IServerSession instance)
        {
            // Resolves the module id from the handler before anything else is stored. Key, Id and
            // Instance are then kept exactly as passed in, and Instance receives every decoded
            // call in Receive.
            mModuleId = ch.GetModuleId("auditi");
            Key = key;
            Id = id;
            mConnection = ch;
            mBrokers = brokers;
            Instance = instance;
        }

        /// <summary>Gets the wrapped instance of the interface.</summary>
        internal IServerSession Instance { get; }

        /// <summary>Gets the id assigned by the ConnectionHandler.</summary>
        public int Id { get; }

        /// <summary>Gets a pointer to the ServerSession implementation.</summary>
        public object Key { get; }

        /// <summary>Determines whether a call of the specified method should be logged by a recorder.</summary>
        public bool LogCall(int methodId)
        {
            // The method id is never inspected: every call, whatever its number, is reported as
            // one to log.
            return true;
        }

        /// <summary>Receives an encoded data stream.</summary>
        /// <param name="data">The byte stream containing the data to receive.</param>
        /// <param name="ch">The handler which manages the connection.</param>
        /// <returns>Returns a ByteStream containing the encoded return value(s).</returns>
        public ByteStream Receive(ByteStream data, ConnectionHandler ch)
        {
            // Every case that matches a method assigns a stream allocated from ch, so this stays
            // null only when the default branch runs.
            ByteStream returnStream = null;
            
            // The first byte in the stream is the module id. It is read only to move the reader
            // past it to the method number and is not compared with mModuleId.
            ByteMarshaller.Decode(data.Reader, ch); // Discarding moduleId
            // The next 32-bit integer selects the method. It is kept as an int as well as cast, so
            // the default branch can include the raw number in its message.
            int methodNo = IntMarshaller.Decode(data.Reader, ch);
            // Casting an int to the enum performs no range check, so a number that names no member
            // still reaches the switch and falls through to default.
            FunctionID methodEnum = (FunctionID)methodNo;
            switch (methodEnum)
            {
                // Releases references held by the remote side. The amount is whatever the sender
                // writes; SettingsProxy.ReleaseReferences, for its own interface, writes its
                // entire local reference count in one message.
                case FunctionID.SERVERSESSION__REMOVE_REF:
#line 1207 "InterMediates/auditi.1.auditi.idl"
                    // The only argument of remove-ref. It is read before the count changes and
                    // before the request stream is released.
                    int amount = IntMarshaller.Decode(data.Reader, ch);
                    // Unlike the other cases, the request stream is still held while the reference
                    // change runs; Free follows it.
                    DecreaseReferenceCountLocked(amount);
#line default
                    // Remove-ref returns nothing, so the reply is a zero-size stream rather than
                    // null, and the sender still receives a reply.
                    returnStream = ch.Allocate(0);
                    ch.Free(data);
                    break;
                // Nothing follows the method number for Unregister, so the request is freed first
                // and the implementation is called with no arguments.
                case FunctionID.SERVERSESSION_UNREGISTER:
                    ch.Free(data);
                    Instance.Unregister();
                    // Allocated only after Unregister returns. If the implementation throws, the
                    // exception leaves Receive and no reply stream is created here.
                    returnStream = ch.Allocate(0);
                    
                    break;

                // The only handled method with a return value. Its arguments are decoded and the
                // request freed, then the implementation runs, and the result is encoded into a
                // reply sized in advance.
                case FunctionID.SERVERSESSION_GET_AUDITLOG_FILE:
#line 74 "InterMediates/auditi.1.auditi.idl"
                    // Arguments must be read in the order the caller wrote them: identification
                    // first, then the file path string. Swapping the two reads would misinterpret
                    // the bytes.
                    UserIdentification authenticatedUser = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 75 "InterMediates/auditi.1.auditi.idl"
                    string filepath = StringMarshaller.Decode(data.Reader, ch);
#line default
                    // Freed before the implementation runs, so nothing below may read from data;
                    // both arguments are already in locals.
                    ch.Free(data);

                    
#line 84 "InterMediates/auditi.1.auditi.idl" 
                    FileResult getAuditlogFileRetVal = Instance.GetAuditlogFile(authenticatedUser,filepath);
#line default
                    int getAuditlogFileSize = 0;
                    // The reply size starts at zero and adds each returned value's marshalled
                    // size. With a single FileResult returned, it equals
                    // FileResultMarshaller.SizeOf of that result.
                    getAuditlogFileSize += FileResultMarshaller.SizeOf(getAuditlogFileRetVal);
#line default
                    
                    // The reply is allocated at the computed size before anything is written, so
                    // SizeOf and Encode for FileResult must agree on the byte count.
                    returnStream = ch.Allocate(getAuditlogFileSize);
#line 84 "InterMediates/auditi.1.auditi.idl" 
                    // Writes the result into the freshly allocated reply, which becomes the value
                    // returned from Receive.
                    FileResultMarshaller.Encode(returnStream.Writer, getAuditlogFileRetVal, ch);
#line default 
                    
                    break;

                // ClearAuditlog reads only the identification. Nothing else follows it in the
                // request.
                case FunctionID.SERVERSESSION_CLEAR_AUDITLOG:
#line 136 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification clearAuditlogIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line default
                    ch.Free(data);

                    
#line 145 "InterMediates/auditi.1.auditi.idl" 
                    Instance.ClearAuditlog(clearAuditlogIdentification);
#line default
                    // The call has no results, so the reply is empty, as in all the logging cases
                    // below.
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Login carries three fields: identification, a warnings string and the outcome,
                // in that order.
                case FunctionID.SERVERSESSION_LOG_LOGIN:
#line 169 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logLoginIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 170 "InterMediates/auditi.1.auditi.idl"
                    string warnings = StringMarshaller.Decode(data.Reader, ch);
#line 171 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome logLoginOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 187 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogLogin(logLoginIdentification,warnings,logLoginOutcome);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Logout has the same layout as login minus the warnings string: identification,
                // then outcome.
                case FunctionID.SERVERSESSION_LOG_LOGOUT:
#line 200 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logLogoutIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 203 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome logLogoutOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 212 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogLogout(logLogoutIdentification,logLogoutOutcome);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Here the email string comes before the identification. This is the reverse of
                // GetAuditlogFile and the edit cases, where the identification is read first, so
                // the sender must write them in this order.
                case FunctionID.SERVERSESSION_LOG_SEND_USER_PASSWORD_RESET_EMAIL:
#line 239 "InterMediates/auditi.1.auditi.idl"
                    string emailAddress = StringMarshaller.Decode(data.Reader, ch);
#line 240 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification sendUserPasswordResetEmailIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 243 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome sendUserPasswordResetEmailOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 254 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogSendUserPasswordResetEmail(emailAddress,sendUserPasswordResetEmailIdentification,sendUserPasswordResetEmailOutcome);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Same two-field layout as logout: identification followed by outcome, with no
                // string or ActionDetail.
                case FunctionID.SERVERSESSION_LOG_EDIT_USER_PASSWORD:
#line 286 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logEditUserPasswordIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 289 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome logEditUserPasswordOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 298 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogEditUserPassword(logEditUserPasswordIdentification,logEditUserPasswordOutcome);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // First of the edit-configuration cases. Each of them reads four fields in one
                // order: identification, a string, an ActionDetail and the outcome, and passes
                // them on unchanged.
                case FunctionID.SERVERSESSION_LOG_EDIT_DOMAIN_CONFIGURATION:
#line 311 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logEditDomainConfigurationIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 312 "InterMediates/auditi.1.auditi.idl"
                    // For the domain case the string is passed as domainConfiguration. The other
                    // edit cases pass an id string in the same position.
                    string domainConfiguration = StringMarshaller.Decode(data.Reader, ch);
#line 313 "InterMediates/auditi.1.auditi.idl"
                    ActionDetail domainActionDetail = ActionDetailMarshaller.Decode(data.Reader, ch);
#line 314 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome logEditDomainConfigurationOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 329 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogEditDomainConfiguration(logEditDomainConfigurationIdentification,domainConfiguration,domainActionDetail,logEditDomainConfigurationOutcome);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Same four-field layout as the domain case; the string is the id of the user
                // being edited.
                case FunctionID.SERVERSESSION_LOG_EDIT_USER_CONFIGURATION:
#line 342 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logEditUserConfigurationIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 343 "InterMediates/auditi.1.auditi.idl"
                    string userId = StringMarshaller.Decode(data.Reader, ch);
#line 344 "InterMediates/auditi.1.auditi.idl"
                    ActionDetail userActionDetail = ActionDetailMarshaller.Decode(data.Reader, ch);
#line 345 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome logEditUserConfigurationOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 360 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogEditUserConfiguration(logEditUserConfigurationIdentification,userId,userActionDetail,logEditUserConfigurationOutcome);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Same layout; the string identifies the group.
                case FunctionID.SERVERSESSION_LOG_EDIT_GROUP_CONFIGURATION:
#line 373 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logEditGroupConfigurationIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 374 "InterMediates/auditi.1.auditi.idl"
                    string groupId = StringMarshaller.Decode(data.Reader, ch);
#line 375 "InterMediates/auditi.1.auditi.idl"
                    ActionDetail groupActionDetail = ActionDetailMarshaller.Decode(data.Reader, ch);
#line 376 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome logEditGroupConfigurationOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 391 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogEditGroupConfiguration(logEditGroupConfigurationIdentification,groupId,groupActionDetail,logEditGroupConfigurationOutcome);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Same layout; the string is the operator panel configuration id.
                case FunctionID.SERVERSESSION_LOG_EDIT_OPERATOR_PANEL_CONFIGURATION:
#line 404 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logEditOperatorPanelConfigurationIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 405 "InterMediates/auditi.1.auditi.idl"
                    string operatorPanelConfId = StringMarshaller.Decode(data.Reader, ch);
#line 406 "InterMediates/auditi.1.auditi.idl"
                    ActionDetail operatorPanelConfActionDetail = ActionDetailMarshaller.Decode(data.Reader, ch);
#line 407 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome logEditOperatorPanelConfigurationOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 422 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogEditOperatorPanelConfiguration(logEditOperatorPanelConfigurationIdentification,operatorPanelConfId,operatorPanelConfActionDetail,logEditOperatorPanelConfigurationOutcome);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Same layout; the string is the workflow configuration id.
                case FunctionID.SERVERSESSION_LOG_EDIT_WORKFLOW_CONFIGURATION:
#line 435 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logEditWorkflowConfigurationIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 436 "InterMediates/auditi.1.auditi.idl"
                    string workflowConfId = StringMarshaller.Decode(data.Reader, ch);
#line 437 "InterMediates/auditi.1.auditi.idl"
                    ActionDetail workflowConfActionDetail = ActionDetailMarshaller.Decode(data.Reader, ch);
#line 438 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome logEditWorkflowConfigurationOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 452 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogEditWorkflowConfiguration(logEditWorkflowConfigurationIdentification,workflowConfId,workflowConfActionDetail,logEditWorkflowConfigurationOutcome);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Same layout; the string is the hotfolder configuration id.
                case FunctionID.SERVERSESSION_LOG_EDIT_HOTFOLDER_CONFIGURATION:
#line 465 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logEditHotfolderConfigurationIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 466 "InterMediates/auditi.1.auditi.idl"
                    string hotfolderConfId = StringMarshaller.Decode(data.Reader, ch);
#line 467 "InterMediates/auditi.1.auditi.idl"
                    ActionDetail hotfolderConfActionDetail = ActionDetailMarshaller.Decode(data.Reader, ch);
#line 468 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome logEditHotfolderConfigurationOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 482 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogEditHotfolderConfiguration(logEditHotfolderConfigurationIdentification,hotfolderConfId,hotfolderConfActionDetail,logEditHotfolderConfigurationOutcome);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Same layout; the string is the secure docbox configuration id.
                case FunctionID.SERVERSESSION_LOG_EDIT_SECURE_DOCBOX_CONFIGURATION:
#line 495 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logEditSecureDocboxConfigurationIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 496 "InterMediates/auditi.1.auditi.idl"
                    string secureDocboxConfId = StringMarshaller.Decode(data.Reader, ch);
#line 497 "InterMediates/auditi.1.auditi.idl"
                    ActionDetail secureDocboxConfActionDetail = ActionDetailMarshaller.Decode(data.Reader, ch);
#line 498 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome logEditSecureDocboxConfigurationOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 512 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogEditSecureDocboxConfiguration(logEditSecureDocboxConfigurationIdentification,secureDocboxConfId,secureDocboxConfActionDetail,logEditSecureDocboxConfigurationOutcome);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Same four-field layout; the string is the copy destination configuration id.
                case FunctionID.SERVERSESSION_LOG_EDIT_COPY_DESTINATION_CONFIGURATION:
#line 525 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logEditCopyDestinationConfigurationIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 526 "InterMediates/auditi.1.auditi.idl"
                    string copyDestinationConfId = StringMarshaller.Decode(data.Reader, ch);
#line 527 "InterMediates/auditi.1.auditi.idl"
                    ActionDetail copyDestinationConfActionDetail = ActionDetailMarshaller.Decode(data.Reader, ch);
#line 528 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome logEditCopyDestinationConfigurationOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 542 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogEditCopyDestinationConfiguration(logEditCopyDestinationConfigurationIdentification,copyDestinationConfId,copyDestinationConfActionDetail,logEditCopyDestinationConfigurationOutcome);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Same layout; the string is the scan profiles configuration id.
                case FunctionID.SERVERSESSION_LOG_EDIT_SCAN_PROFILES_CONFIGURATION:
#line 555 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logEditScanProfilesConfigurationIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 556 "InterMediates/auditi.1.auditi.idl"
                    string scanProfilesConfId = StringMarshaller.Decode(data.Reader, ch);
#line 557 "InterMediates/auditi.1.auditi.idl"
                    ActionDetail scanProfilesConfActionDetail = ActionDetailMarshaller.Decode(data.Reader, ch);
#line 558 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome logEditScanProfilesConfigurationOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 572 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogEditScanProfilesConfiguration(logEditScanProfilesConfigurationIdentification,scanProfilesConfId,scanProfilesConfActionDetail,logEditScanProfilesConfigurationOutcome);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Same layout; the string is the SMB configuration id.
                case FunctionID.SERVERSESSION_LOG_EDIT_SMB_CONFIGURATION:
#line 585 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logEditSmbConfigurationIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 586 "InterMediates/auditi.1.auditi.idl"
                    string smbConfId = StringMarshaller.Decode(data.Reader, ch);
#line 587 "InterMediates/auditi.1.auditi.idl"
                    ActionDetail smbConfActionDetail = ActionDetailMarshaller.Decode(data.Reader, ch);
#line 588 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome logEditSmbConfigurationOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 602 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogEditSmbConfiguration(logEditSmbConfigurationIdentification,smbConfId,smbConfActionDetail,logEditSmbConfigurationOutcome);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Same layout; the string is the font configuration id.
                case FunctionID.SERVERSESSION_LOG_EDIT_FONT_CONFIGURATION:
#line 615 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logEditFontConfigurationIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 616 "InterMediates/auditi.1.auditi.idl"
                    string fontConfId = StringMarshaller.Decode(data.Reader, ch);
#line 617 "InterMediates/auditi.1.auditi.idl"
                    ActionDetail fontConfActionDetail = ActionDetailMarshaller.Decode(data.Reader, ch);
#line 618 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome logEditFontConfigurationOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 632 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogEditFontConfiguration(logEditFontConfigurationIdentification,fontConfId,fontConfActionDetail,logEditFontConfigurationOutcome);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Same layout; the string is the remote manager configuration id.
                case FunctionID.SERVERSESSION_LOG_EDIT_REMOTE_MANAGER_CONFIGURATION:
#line 645 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logEditRemoteManagerConfigurationIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 646 "InterMediates/auditi.1.auditi.idl"
                    string remoteManagerConfId = StringMarshaller.Decode(data.Reader, ch);
#line 647 "InterMediates/auditi.1.auditi.idl"
                    ActionDetail remoteManagerConfActionDetail = ActionDetailMarshaller.Decode(data.Reader, ch);
#line 648 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome logEditRemoteManagerConfigurationOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 662 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogEditRemoteManagerConfiguration(logEditRemoteManagerConfigurationIdentification,remoteManagerConfId,remoteManagerConfActionDetail,logEditRemoteManagerConfigurationOutcome);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Same four-field layout, with a backup id as the string, even though the case
                // name does not end in configuration.
                case FunctionID.SERVERSESSION_LOG_EDIT_BACKUPS:
#line 675 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logEditBackupsIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 676 "InterMediates/auditi.1.auditi.idl"
                    string backupId = StringMarshaller.Decode(data.Reader, ch);
#line 677 "InterMediates/auditi.1.auditi.idl"
                    ActionDetail backupActionDetail = ActionDetailMarshaller.Decode(data.Reader, ch);
#line 678 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome logEditBackupsOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 692 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogEditBackups(logEditBackupsIdentification,backupId,backupActionDetail,logEditBackupsOutcome);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Same layout; the string is the trusted certificate configuration id.
                case FunctionID.SERVERSESSION_LOG_EDIT_TRUSTED_CERTIFICATES:
#line 705 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logEditTrustedCertificatesIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 706 "InterMediates/auditi.1.auditi.idl"
                    string trustedCertificateConfId = StringMarshaller.Decode(data.Reader, ch);
#line 707 "InterMediates/auditi.1.auditi.idl"
                    ActionDetail trustedCertificateConfActionDetail = ActionDetailMarshaller.Decode(data.Reader, ch);
#line 708 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome logEditTrustedCertificatesOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 722 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogEditTrustedCertificates(logEditTrustedCertificatesIdentification,trustedCertificateConfId,trustedCertificateConfActionDetail,logEditTrustedCertificatesOutcome);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Same layout; the string is the IPsec configuration id.
                case FunctionID.SERVERSESSION_LOG_EDIT_IPSEC_CONFIGURATION:
#line 735 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logEditIpsecConfigurationIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 736 "InterMediates/auditi.1.auditi.idl"
                    string ipsecConfId = StringMarshaller.Decode(data.Reader, ch);
#line 737 "InterMediates/auditi.1.auditi.idl"
                    ActionDetail ipsecConfActionDetail = ActionDetailMarshaller.Decode(data.Reader, ch);
#line 738 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome logEditIpsecConfigurationOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 752 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogEditIpsecConfiguration(logEditIpsecConfigurationIdentification,ipsecConfId,ipsecConfActionDetail,logEditIpsecConfigurationOutcome);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Same layout; the string is the system updates id and the detail is passed as
                // systemUpdateActionDetail.
                case FunctionID.SERVERSESSION_LOG_EDIT_SYSTEM_UPDATES:
#line 765 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logEditSystemUpdatesIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 766 "InterMediates/auditi.1.auditi.idl"
                    string systemUpdatesConfId = StringMarshaller.Decode(data.Reader, ch);
#line 767 "InterMediates/auditi.1.auditi.idl"
                    ActionDetail systemUpdateActionDetail = ActionDetailMarshaller.Decode(data.Reader, ch);
#line 768 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome logEditSystemUpdatesOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 782 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogEditSystemUpdates(logEditSystemUpdatesIdentification,systemUpdatesConfId,systemUpdateActionDetail,logEditSystemUpdatesOutcome);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Same layout; the string is the remote updates id.
                case FunctionID.SERVERSESSION_LOG_EDIT_REMOTE_UPDATES:
#line 795 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logEditRemoteUpdatesIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 796 "InterMediates/auditi.1.auditi.idl"
                    string remoteUpdatesConfId = StringMarshaller.Decode(data.Reader, ch);
#line 797 "InterMediates/auditi.1.auditi.idl"
                    ActionDetail remoteUpdateActionDetail = ActionDetailMarshaller.Decode(data.Reader, ch);
#line 798 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome logEditRemoteUpdatesOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 812 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogEditRemoteUpdates(logEditRemoteUpdatesIdentification,remoteUpdatesConfId,remoteUpdateActionDetail,logEditRemoteUpdatesOutcome);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Same layout; the string is the Windows updates configuration id.
                case FunctionID.SERVERSESSION_LOG_EDIT_WINDOWS_UPDATES:
#line 825 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logEditWindowsUpdatesIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 826 "InterMediates/auditi.1.auditi.idl"
                    string windowsUpdatesConfId = StringMarshaller.Decode(data.Reader, ch);
#line 827 "InterMediates/auditi.1.auditi.idl"
                    ActionDetail windowsUpdateConfActionDetail = ActionDetailMarshaller.Decode(data.Reader, ch);
#line 828 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome logEditWindowsUpdatesOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 842 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogEditWindowsUpdates(logEditWindowsUpdatesIdentification,windowsUpdatesConfId,windowsUpdateConfActionDetail,logEditWindowsUpdatesOutcome);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Password change reads only identification and outcome, like logout and the
                // edit-user-password case.
                case FunctionID.SERVERSESSION_LOG_PASSWORD_CHANGE:
#line 855 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logPasswordChangeIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 858 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome logPasswordChangeOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 866 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogPasswordChange(logPasswordChangeIdentification,logPasswordChangeOutcome);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Configuration changes arrive as an identification followed by a list of changed
                // items. The list decoder takes the brokers, like the identification decoder.
                case FunctionID.SERVERSESSION_LOG_CONFIGURATION_CHANGED:
#line 879 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logConfigurationChangedIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 884 "InterMediates/auditi.1.auditi.idl"
                    List<ChangedItem> itemsChanged = ChangedItemsMarshaller.Decode(data.Reader, ch, mBrokers);
#line default
                    ch.Free(data);

                    
#line 893 "InterMediates/auditi.1.auditi.idl" 
                    // The decoded list is passed to the implementation as the same object, after
                    // the request has been freed.
                    Instance.LogConfigurationChanged(logConfigurationChangedIdentification,itemsChanged);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Here the outcome is read before the action id string. In the edit cases the
                // string comes before the outcome, so the two layouts must not be confused when
                // encoding.
                case FunctionID.SERVERSESSION_LOG_ACTION_TRIGGERED:
#line 906 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logActionTriggeredIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 907 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome logActionTriggeredOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line 908 "InterMediates/auditi.1.auditi.idl"
                    string actionId = StringMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 924 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogActionTriggered(logActionTriggeredIdentification,logActionTriggeredOutcome,actionId);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Secure wipe carries only an identification.
                case FunctionID.SERVERSESSION_LOG_SYSTEM_SECURE_WIPE:
#line 934 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logSystemSecureWipeIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line default
                    ch.Free(data);

                    
#line 942 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogSystemSecureWipe(logSystemSecureWipeIdentification);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // No arguments follow the method number, so the request is freed at once, like the
                // Unregister case.
                case FunctionID.SERVERSESSION_LOG_REINSTALLATION_CONFIRMED:
                    ch.Free(data);

                    
#line 959 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogReinstallationConfirmed();
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;
                // A single ReinstallReason is the only argument, and unlike most cases no
                // identification is read.
                case FunctionID.SERVERSESSION_LOG_SYSTEM_REINSTALLED:
#line 969 "InterMediates/auditi.1.auditi.idl"
                    ReinstallReason reinstallReason = ReinstallReasonMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 979 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogSystemReinstalled(reinstallReason);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Two plain strings, item then status, with no identification or outcome.
                case FunctionID.SERVERSESSION_LOG_SYSTEM_STATUS_CHANGED:
#line 992 "InterMediates/auditi.1.auditi.idl"
                    string item = StringMarshaller.Decode(data.Reader, ch);
#line 995 "InterMediates/auditi.1.auditi.idl"
                    string status = StringMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 1003 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogSystemStatusChanged(item,status);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                case FunctionID.SERVERSESSION_LOG_JOB_STATUS_CHANGED:
#line 1016 "InterMediates/auditi.1.auditi.idl"
                    // The job is decoded with the brokers and its status without them. No
                    // identification is read for this method.
                    Job job = JobMarshaller.Decode(data.Reader, ch, mBrokers);
#line 1017 "InterMediates/auditi.1.auditi.idl"
                    JobStatus jobStatus = JobStatusMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 1022 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogJobStatusChanged(job,jobStatus);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Reads an identification, then a list of jobs, then the action, in that order.
                // The identification and list decoders both take the brokers.
                case FunctionID.SERVERSESSION_LOG_JOB_ACTION:
#line 1035 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification user = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 1036 "InterMediates/auditi.1.auditi.idl"
                    List<Job> jobs = JobsMarshaller.Decode(data.Reader, ch, mBrokers);
#line 1037 "InterMediates/auditi.1.auditi.idl"
                    JobAction jobAction = JobActionMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 1042 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogJobAction(user,jobs,jobAction);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // No arguments, like the reinstallation-confirmed case, so data is freed right
                // after the method number.
                case FunctionID.SERVERSESSION_LOG_INTEGRITY_GUARD_TRIGGERED:
                    ch.Free(data);

                    
#line 1051 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogIntegrityGuardTriggered();
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;
                // Reads the message, then the server time and then a severity. The server time
                // arrives as a string and is passed on as one, with no parsing here.
                case FunctionID.SERVERSESSION_LOG_RAW_MESSAGE:
#line 1068 "InterMediates/auditi.1.auditi.idl"
                    string rawMessage = StringMarshaller.Decode(data.Reader, ch);
#line 1069 "InterMediates/auditi.1.auditi.idl"
                    string serverTime = StringMarshaller.Decode(data.Reader, ch);
#line 1070 "InterMediates/auditi.1.auditi.idl"
                    EventSeverity rawSeverity = EventSeverityMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 1075 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogRawMessage(rawMessage,serverTime,rawSeverity);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Same four-field edit layout, for the WebDAV configuration. Its locals use
                // generic names, but the read order is identical to the other edit cases.
                case FunctionID.SERVERSESSION_LOG_EDIT_WEBDAV_CONFIGURATION:
#line 1088 "InterMediates/auditi.1.auditi.idl"
                    UserIdentification logEditIdentification = UserIdentificationMarshaller.Decode(data.Reader, ch, mBrokers);
#line 1089 "InterMediates/auditi.1.auditi.idl"
                    string webdavConfId = StringMarshaller.Decode(data.Reader, ch);
#line 1090 "InterMediates/auditi.1.auditi.idl"
                    ActionDetail webdavConfActionDetail = ActionDetailMarshaller.Decode(data.Reader, ch);
#line 1091 "InterMediates/auditi.1.auditi.idl"
                    EventOutcome logEditOutcome = EventOutcomeMarshaller.Decode(data.Reader, ch);
#line default
                    ch.Free(data);

                    
#line 1105 "InterMediates/auditi.1.auditi.idl" 
                    Instance.LogEditWebdavConfiguration(logEditIdentification,webdavConfId,webdavConfActionDetail,logEditOutcome);
#line default
                    returnStream = ch.Allocate(0);
                    
                    break;

                // Any method number without a case lands here, including numbers the enum cast
                // accepted but no case names.
                default:
#line 730 "InterMediates/auditi.1.auditi.idl" 
                    // Reports the unsupported number through Dus.Fatal. If that call returns, the
                    // switch breaks and Receive returns null.
                    Ixvera.Proglibs.Dus.Dus.Fatal("Unsupported method: " + methodNo, "DUS", "C:\\agent01\\_work\\5\\b\\Release_x64\\interfaces\\InterMediates\\auditi.ifcodegen\\generated\\cs2\\auditi\\csharp2\\src\\ServerSessionStub.cs", 730, "Receive");
#line default 
                    
                    break;
            }

            // Returns the reply: empty for the logging and reference cases, the encoded FileResult
            // for GetAuditlogFile, and null only from the default branch.
            return returnStream;
        }

        /// <summary>Increases the reference count corresponding to this stub.</summary>
        public void IncreaseReferenceCount()
        {
            // Adds exactly one reference per call, whatever the caller holds.
            mReferenceCount++;
        }

        /// <summary>Decreases the reference count corresponding to this stub.</summary>
        public int DecreaseReferenceCount(int amount)
        {
            // Subtracts the whole amount in one step. For example, a count of 3 with amount 2
            // leaves 1, and an amount of 0 leaves the count unchanged.
            mReferenceCount -= amount;
            
            // Checks the result after the subtraction has already been applied. With a count of 1
            // and amount 2, the count becomes -1 and the asserted condition is false.
            Ixvera.Proglibs.Dus.Dus.Assert(
                mReferenceCount >= 0, "Negative reference count", "DUS", "C:\\agent01\\_work\\5\\b\\Release_x64\\interfaces\\InterMediates\\auditi.ifcodegen\\generated\\cs2\\auditi\\csharp2\\src\\ServerSessionStub.cs", 748, "DecreaseReferenceCount");

            // Returns the count after subtraction. For example, 0 means every reference counted
            // here has been released.
            return mReferenceCount;
        }

        /// <summary>
        /// Used only by the remove-ref case in Receive. It does not touch mReferenceCount itself;
        /// it passes this stub, the amount and the IServerSession type to the stored connection.
        /// </summary>
        private void DecreaseReferenceCountLocked(int amount)
        {
            mConnection.DecreaseStubReferenceCount(this, amount, typeof(IServerSession));
        }
    }
}
