using Ixvera.Proglibs.Ipc2;
using Ixvera.Proglibs.Dus;
using System;
using System.Collections.Generic;

namespace Ixvera.IFace.Auditi
{
   /// <summary>
   /// Holds no session data of its own. StubId and the module id are its only routing values, and
   /// every call goes through mConnectionHandler, which also hands out and takes back the byte
   /// streams used for requests and replies.
   /// </summary>
   internal class ServerSessionProxy : IServerSession, IProxy
   {
      /// <summary>
      /// Set at the very start of ReleaseReferences, so the finalizer does not send a second
      /// release for a proxy that was already released explicitly.
      /// </summary>
      private bool mDisposed = false;
      /// <summary>
      /// Shared connection object. It supplies the module id lookup, buffer allocation and freeing,
      /// Send, the IsConnected state and the proxy table that RemoveProxy updates.
      /// </summary>
      private ConnectionHandler mConnectionHandler;
      /// <summary>
      /// Passed only to the marshallers for user identification, changed items, a job and job
      /// lists. The string, enum-like and result marshallers are called without it.
      /// </summary>
      private readonly IInterfaceBrokers mBrokers;
      /// <summary>
      /// Looked up once in the constructor. It is then written as the single byte between StubId
      /// and the function id in every request header, including the release request.
      /// </summary>
      private Byte mModuleId;
      /// <summary>
      /// Remote object identifier. It is the first field of every request and the key under which
      /// the handler's proxy table holds this proxy.
      /// </summary>
      public int StubId { get; }
      /// <summary>
      /// Starts at 1 for the reference the proxy was created with and only ever grows.
      /// ReleaseReferences sends the whole value in one request: after two IncreaseReferenceCount
      /// calls the release carries 3.
      /// </summary>
      private int mReferenceCount = 1;

      /// <summary>
      /// Stores the routing values and resolves the module id by name once here, so the per-call
      /// methods only copy a cached byte into each header.
      /// </summary>
      internal ServerSessionProxy(int stubId, ConnectionHandler connectionHandler, IInterfaceBrokers brokers)
      {
         StubId = stubId;
         mConnectionHandler = connectionHandler;
         mBrokers = brokers;
         mModuleId = mConnectionHandler.GetModuleId("auditi");
      }

      /// <summary>
      /// Fallback for proxies that were never released explicitly: it sends the accumulated count
      /// only when mDisposed is still false. Every exception is swallowed, because an exception
      /// escaping a finalizer ends the process and the connection may already be torn down by the
      /// time the collector runs this.
      /// </summary>
      ~ServerSessionProxy()
      {
         try
         {
            if (!mDisposed)
            {
               ReleaseReferences();
            }
         }
         catch (Exception) { }
      }

      /// <summary>
      /// Sends one SERVERSESSION__REMOVE_REF request with the reference count, then drops StubId
      /// from the handler's proxy table. When the connection is down the request is skipped, but
      /// the table entry is still removed.
      /// </summary>
      public void ReleaseReferences()
      {
         // Flagged before any I/O, so if Allocate or Send throws, the finalizer sees the flag and
         // does not try the release a second time.
         mDisposed = true;

         if (mConnectionHandler.IsConnected)
         {
            // 13 bytes is the 9-byte header (StubId int, module byte, function id int) plus one
            // more int for the reference count written last.
            ByteStream byteStream =  mConnectionHandler.Allocate(13);
            IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
            ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
            IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION__REMOVE_REF, mConnectionHandler);
            // Sends the total rather than 1, so every reference counted by IncreaseReferenceCount
            // is released in this single request and the count is not reset afterwards.
            IntMarshaller.Encode(byteStream.Writer, mReferenceCount, mConnectionHandler);
            // The reply carries nothing this proxy reads; it is handed straight back to the
            // handler to free.
            ByteStream result = mConnectionHandler.Send(byteStream, true);
            mConnectionHandler.Free(result);
         }

         // Placed outside the IsConnected check so the handler forgets this StubId whether or not
         // the release reached the other side.
         mConnectionHandler.RemoveProxy(StubId);
      }

      /// <summary>
      /// Adds one reference, to be released later in ReleaseReferences. The lock keeps concurrent
      /// increments from losing updates; it does not cover ReleaseReferences, which reads the count
      /// without it.
      /// </summary>
      public void IncreaseReferenceCount()
      {
         lock (this)
         {
            mReferenceCount++;
         }
      }

      /// <summary>
      /// Header-only request with no arguments and no decoded result. Unlike ReleaseReferences, it
      /// does not check IsConnected and leaves mDisposed and the proxy table untouched.
      /// </summary>
      public void Unregister ()
      {
         // The 9 bytes are StubId, module byte and function id with nothing after them. Every
         // other request method starts its size sum from this same base.
         int size = 9;

         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_UNREGISTER, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         // Keeps the proxy reachable until Send has returned. Without it the finalizer could run
         // ReleaseReferences and remove StubId while this request is still in flight.
         GC.KeepAlive(this);
      }

      /// <summary>
      /// The only call here with a result. The header and two arguments go out as in the other
      /// methods, then the reply stream is decoded into a FileResult before it is freed.
      /// </summary>
      public FileResult   GetAuditlogFile   (UserIdentification requestedBy, string filepath )
      {
         // Header plus the encoded sizes of requestedBy and filepath. The total must equal what
         // the two Encode calls below write, because the buffer is allocated once at that size.
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          size += StringMarshaller.SizeOf(filepath);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_GET_AUDITLOG_FILE, mConnectionHandler);
          // Arguments follow the header in parameter order, the same order their sizes were summed
          // in. requestedBy needs mBrokers; filepath does not.
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          StringMarshaller.Encode(byteStream.Writer, filepath, mConnectionHandler);
         // A null result means the connection was lost during the call. The assertion below stops
         // there, because there is no FileResult to decode.
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         // Reports the failing method by name when the reply is missing. Without the check, the
         // decode step would be handed a null stream.
         Dus.Assert(result != null,
            "The connection was lost unexpectedly during method call but 'ServerSession.GetAuditlogFile' has a return value or out params!",
            "DUS",
            @"C:\agent01\_work\5\b\Release_x64\interfaces\InterMediates\auditi.ifcodegen\generated\cs2\auditi\csharp2\src\ServerSessionProxy.cs",
            113, "GetAuditlogFile");

          // Decoding reads from the reply's Reader, so it has to run before Free hands the stream
          // back to the handler.
          FileResult returnValue  =  FileResultMarshaller.Decode(result.Reader, mConnectionHandler);

          mConnectionHandler.Free(result);
         GC.KeepAlive(this);
         return returnValue;
      }

      /// <summary>
      /// Sends only the requesting user after the header. The reply is not read and is freed as
      /// returned.
      /// </summary>
      public void         ClearAuditlog     (UserIdentification requestedBy  )
      {
         int size = 9;
          // Only one SizeOf term, so the buffer is 9 bytes plus whatever
          // UserIdentificationMarshaller reports for requestedBy.
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_CLEAR_AUDITLOG, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Payload order is user, warnings, outcome. The size adds one SizeOf per argument, so a
      /// longer warnings string grows the buffer by exactly what StringMarshaller reports for it.
      /// </summary>
      public void         LogLogin          (UserIdentification user , string warnings , EventOutcome outcome )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(user);
          // How a null or empty warnings string is sized and written is left to StringMarshaller;
          // this method passes it through unchanged.
          size += StringMarshaller.SizeOf(warnings);
          size += EventOutcomeMarshaller.SizeOf(outcome);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_LOGIN, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, user, mConnectionHandler, mBrokers);
          StringMarshaller.Encode(byteStream.Writer, warnings, mConnectionHandler);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Has the same layout as LogPasswordChange (user, then outcome). Only the FunctionID written
      /// in the header tells the two requests apart.
      /// </summary>
      public void         LogLogout         (UserIdentification user , EventOutcome outcome )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(user);
          size += EventOutcomeMarshaller.SizeOf(outcome);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_LOGOUT, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, user, mConnectionHandler, mBrokers);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Unlike most requests here, the string comes first: emailAddress, then requestedBy, then
      /// outcome. Both the size sum and the Encode calls follow that order.
      /// </summary>
      public void LogSendUserPasswordResetEmail(string emailAddress  , UserIdentification requestedBy , EventOutcome outcome )
      {
         int size = 9;
          size += StringMarshaller.SizeOf(emailAddress);
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          size += EventOutcomeMarshaller.SizeOf(outcome);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_SEND_USER_PASSWORD_RESET_EMAIL, mConnectionHandler);
          StringMarshaller.Encode(byteStream.Writer, emailAddress, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Two-argument request, requestedBy then outcome. Only the user identification needs
      /// mBrokers.
      /// </summary>
      public void         LogEditUserPassword(UserIdentification requestedBy , EventOutcome outcome )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          size += EventOutcomeMarshaller.SizeOf(outcome);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_EDIT_USER_PASSWORD, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// First of the configuration-edit requests that share one payload: requestedBy, name,
      /// action, outcome. The size is 9 plus the four SizeOf results.
      /// </summary>
      public void         LogEditDomainConfiguration(UserIdentification requestedBy , string name , ActionDetail action , EventOutcome outcome )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          size += StringMarshaller.SizeOf(name);
          // ActionDetail and EventOutcome are sized by their own marshallers here rather than
          // assumed fixed, so their encoding can change without touching this sum.
          size += ActionDetailMarshaller.SizeOf(action);
          size += EventOutcomeMarshaller.SizeOf(outcome);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_EDIT_DOMAIN_CONFIGURATION, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          StringMarshaller.Encode(byteStream.Writer, name, mConnectionHandler);
          ActionDetailMarshaller.Encode(byteStream.Writer, action, mConnectionHandler);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Same layout as LogEditDomainConfiguration; only SERVERSESSION_LOG_EDIT_USER_CONFIGURATION
      /// differs. A change to the shared argument list has to be made in each of these edit
      /// methods, in both the size sum and the Encode calls.
      /// </summary>
      public void         LogEditUserConfiguration(UserIdentification requestedBy , string name , ActionDetail action , EventOutcome outcome )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          size += StringMarshaller.SizeOf(name);
          size += ActionDetailMarshaller.SizeOf(action);
          size += EventOutcomeMarshaller.SizeOf(outcome);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_EDIT_USER_CONFIGURATION, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          StringMarshaller.Encode(byteStream.Writer, name, mConnectionHandler);
          ActionDetailMarshaller.Encode(byteStream.Writer, action, mConnectionHandler);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Group-configuration variant of the four-field edit record. It is distinguished on the wire
      /// only by the function id, the third value of the header.
      /// </summary>
      public void         LogEditGroupConfiguration(UserIdentification requestedBy , string name , ActionDetail action , EventOutcome outcome )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          size += StringMarshaller.SizeOf(name);
          size += ActionDetailMarshaller.SizeOf(action);
          size += EventOutcomeMarshaller.SizeOf(outcome);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_EDIT_GROUP_CONFIGURATION, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          StringMarshaller.Encode(byteStream.Writer, name, mConnectionHandler);
          ActionDetailMarshaller.Encode(byteStream.Writer, action, mConnectionHandler);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Operator panel variant. As in every edit record, action and outcome are encoded without
      /// mBrokers, while requestedBy needs it.
      /// </summary>
      public void         LogEditOperatorPanelConfiguration(UserIdentification requestedBy , string name , ActionDetail action , EventOutcome outcome )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          size += StringMarshaller.SizeOf(name);
          size += ActionDetailMarshaller.SizeOf(action);
          size += EventOutcomeMarshaller.SizeOf(outcome);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_EDIT_OPERATOR_PANEL_CONFIGURATION, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          StringMarshaller.Encode(byteStream.Writer, name, mConnectionHandler);
          ActionDetailMarshaller.Encode(byteStream.Writer, action, mConnectionHandler);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Workflow variant. The name is handed to StringMarshaller as given, and that marshaller
      /// alone decides how a null or empty name is sized and written.
      /// </summary>
      public void         LogEditWorkflowConfiguration(UserIdentification requestedBy , string name , ActionDetail action , EventOutcome outcome )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          size += StringMarshaller.SizeOf(name);
          size += ActionDetailMarshaller.SizeOf(action);
          size += EventOutcomeMarshaller.SizeOf(outcome);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_EDIT_WORKFLOW_CONFIGURATION, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          StringMarshaller.Encode(byteStream.Writer, name, mConnectionHandler);
          ActionDetailMarshaller.Encode(byteStream.Writer, action, mConnectionHandler);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Hotfolder variant. The allocated size and the four Encode calls must stay in step, field
      /// for field, because the buffer is sized once before any writing.
      /// </summary>
      public void         LogEditHotfolderConfiguration(UserIdentification requestedBy , string name , ActionDetail action , EventOutcome outcome )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          size += StringMarshaller.SizeOf(name);
          size += ActionDetailMarshaller.SizeOf(action);
          size += EventOutcomeMarshaller.SizeOf(outcome);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_EDIT_HOTFOLDER_CONFIGURATION, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          StringMarshaller.Encode(byteStream.Writer, name, mConnectionHandler);
          ActionDetailMarshaller.Encode(byteStream.Writer, action, mConnectionHandler);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Secure docbox variant: the same four fields after the 9-byte header, with
      /// SERVERSESSION_LOG_EDIT_SECURE_DOCBOX_CONFIGURATION as the only value that differs.
      /// </summary>
      public void         LogEditSecureDocboxConfiguration(UserIdentification requestedBy , string name , ActionDetail action , EventOutcome outcome )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          size += StringMarshaller.SizeOf(name);
          size += ActionDetailMarshaller.SizeOf(action);
          size += EventOutcomeMarshaller.SizeOf(outcome);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_EDIT_SECURE_DOCBOX_CONFIGURATION, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          StringMarshaller.Encode(byteStream.Writer, name, mConnectionHandler);
          ActionDetailMarshaller.Encode(byteStream.Writer, action, mConnectionHandler);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Copy destination variant. The method returns once Send has returned and the reply has been
      /// freed unread.
      /// </summary>
      public void         LogEditCopyDestinationConfiguration(UserIdentification requestedBy , string name , ActionDetail action , EventOutcome outcome )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          size += StringMarshaller.SizeOf(name);
          size += ActionDetailMarshaller.SizeOf(action);
          size += EventOutcomeMarshaller.SizeOf(outcome);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_EDIT_COPY_DESTINATION_CONFIGURATION, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          StringMarshaller.Encode(byteStream.Writer, name, mConnectionHandler);
          ActionDetailMarshaller.Encode(byteStream.Writer, action, mConnectionHandler);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Scan profiles variant. The name is written right after the requesting user and before the
      /// action, matching the order in which the sizes were added.
      /// </summary>
      public void         LogEditScanProfilesConfiguration(UserIdentification requestedBy , string name , ActionDetail action , EventOutcome outcome )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          size += StringMarshaller.SizeOf(name);
          size += ActionDetailMarshaller.SizeOf(action);
          size += EventOutcomeMarshaller.SizeOf(outcome);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_EDIT_SCAN_PROFILES_CONFIGURATION, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          StringMarshaller.Encode(byteStream.Writer, name, mConnectionHandler);
          ActionDetailMarshaller.Encode(byteStream.Writer, action, mConnectionHandler);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// SMB variant. Because the proxy is kept alive through the call, the finalizer cannot
      /// release StubId between Allocate and Send.
      /// </summary>
      public void         LogEditSmbConfiguration(UserIdentification requestedBy , string name , ActionDetail action , EventOutcome outcome )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          size += StringMarshaller.SizeOf(name);
          size += ActionDetailMarshaller.SizeOf(action);
          size += EventOutcomeMarshaller.SizeOf(outcome);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_EDIT_SMB_CONFIGURATION, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          StringMarshaller.Encode(byteStream.Writer, name, mConnectionHandler);
          ActionDetailMarshaller.Encode(byteStream.Writer, action, mConnectionHandler);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Font variant. Nothing is reused between calls, so each invocation allocates its own
      /// request stream and frees its own reply through the handler.
      /// </summary>
      public void         LogEditFontConfiguration(UserIdentification requestedBy , string name , ActionDetail action , EventOutcome outcome )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          size += StringMarshaller.SizeOf(name);
          size += ActionDetailMarshaller.SizeOf(action);
          size += EventOutcomeMarshaller.SizeOf(outcome);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_EDIT_FONT_CONFIGURATION, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          StringMarshaller.Encode(byteStream.Writer, name, mConnectionHandler);
          ActionDetailMarshaller.Encode(byteStream.Writer, action, mConnectionHandler);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Remote manager variant: requestedBy, name, action and outcome in that order, each sized
      /// before the single Allocate.
      /// </summary>
      public void         LogEditRemoteManagerConfiguration(UserIdentification requestedBy , string name , ActionDetail action , EventOutcome outcome )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          size += StringMarshaller.SizeOf(name);
          size += ActionDetailMarshaller.SizeOf(action);
          size += EventOutcomeMarshaller.SizeOf(outcome);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_EDIT_REMOTE_MANAGER_CONFIGURATION, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          StringMarshaller.Encode(byteStream.Writer, name, mConnectionHandler);
          ActionDetailMarshaller.Encode(byteStream.Writer, action, mConnectionHandler);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Named without the Configuration suffix but encoded exactly like the other edit records;
      /// only SERVERSESSION_LOG_EDIT_BACKUPS sets it apart.
      /// </summary>
      public void         LogEditBackups(UserIdentification requestedBy , string name , ActionDetail action , EventOutcome outcome )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          size += StringMarshaller.SizeOf(name);
          size += ActionDetailMarshaller.SizeOf(action);
          size += EventOutcomeMarshaller.SizeOf(outcome);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_EDIT_BACKUPS, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          StringMarshaller.Encode(byteStream.Writer, name, mConnectionHandler);
          ActionDetailMarshaller.Encode(byteStream.Writer, action, mConnectionHandler);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Trusted certificates variant of the edit record. The name and action are sent as plain
      /// arguments; nothing about certificates is encoded here.
      /// </summary>
      public void         LogEditTrustedCertificates(UserIdentification requestedBy , string name , ActionDetail action , EventOutcome outcome )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          size += StringMarshaller.SizeOf(name);
          size += ActionDetailMarshaller.SizeOf(action);
          size += EventOutcomeMarshaller.SizeOf(outcome);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_EDIT_TRUSTED_CERTIFICATES, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          StringMarshaller.Encode(byteStream.Writer, name, mConnectionHandler);
          ActionDetailMarshaller.Encode(byteStream.Writer, action, mConnectionHandler);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// IPsec variant. Its four fields, and their order, match LogEditDomainConfiguration.
      /// </summary>
      public void         LogEditIpsecConfiguration(UserIdentification requestedBy , string name , ActionDetail action , EventOutcome outcome )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          size += StringMarshaller.SizeOf(name);
          size += ActionDetailMarshaller.SizeOf(action);
          size += EventOutcomeMarshaller.SizeOf(outcome);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_EDIT_IPSEC_CONFIGURATION, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          StringMarshaller.Encode(byteStream.Writer, name, mConnectionHandler);
          ActionDetailMarshaller.Encode(byteStream.Writer, action, mConnectionHandler);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// System updates variant. As with the other edit records, no result is decoded and the reply
      /// is freed as soon as Send returns.
      /// </summary>
      public void         LogEditSystemUpdates(UserIdentification requestedBy , string name , ActionDetail action , EventOutcome outcome )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          size += StringMarshaller.SizeOf(name);
          size += ActionDetailMarshaller.SizeOf(action);
          size += EventOutcomeMarshaller.SizeOf(outcome);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_EDIT_SYSTEM_UPDATES, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          StringMarshaller.Encode(byteStream.Writer, name, mConnectionHandler);
          ActionDetailMarshaller.Encode(byteStream.Writer, action, mConnectionHandler);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Remote updates variant of the shared four-field record, selected by
      /// SERVERSESSION_LOG_EDIT_REMOTE_UPDATES.
      /// </summary>
      public void         LogEditRemoteUpdates(UserIdentification requestedBy , string name , ActionDetail action , EventOutcome outcome )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          size += StringMarshaller.SizeOf(name);
          size += ActionDetailMarshaller.SizeOf(action);
          size += EventOutcomeMarshaller.SizeOf(outcome);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_EDIT_REMOTE_UPDATES, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          StringMarshaller.Encode(byteStream.Writer, name, mConnectionHandler);
          ActionDetailMarshaller.Encode(byteStream.Writer, action, mConnectionHandler);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Windows updates variant of the same record; changing its argument list alone would leave
      /// it out of step with the shared layout its siblings use.
      /// </summary>
      public void         LogEditWindowsUpdates(UserIdentification requestedBy , string name , ActionDetail action , EventOutcome outcome )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          size += StringMarshaller.SizeOf(name);
          size += ActionDetailMarshaller.SizeOf(action);
          size += EventOutcomeMarshaller.SizeOf(outcome);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_EDIT_WINDOWS_UPDATES, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          StringMarshaller.Encode(byteStream.Writer, name, mConnectionHandler);
          ActionDetailMarshaller.Encode(byteStream.Writer, action, mConnectionHandler);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Sends user then outcome, the same two-field shape as LogLogout, under its own function id.
      /// </summary>
      public void         LogPasswordChange (UserIdentification user , EventOutcome outcome )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(user);
          size += EventOutcomeMarshaller.SizeOf(outcome);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_PASSWORD_CHANGE, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, user, mConnectionHandler, mBrokers);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Sends a whole list. ChangedItemsMarshaller both sizes and writes items and, like the user
      /// identification, needs mBrokers. How a null or empty list is encoded is left to that
      /// marshaller.
      /// </summary>
      public void         LogConfigurationChanged(UserIdentification requestedBy , List<ChangedItem> items )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          // A single SizeOf call covers the entire list, so the buffer grows with the number and
          // content of the changed items.
          size += ChangedItemsMarshaller.SizeOf(items);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_CONFIGURATION_CHANGED, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          ChangedItemsMarshaller.Encode(byteStream.Writer, items, mConnectionHandler, mBrokers);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// The order here is requestedBy, outcome, actionId, with the string last. This differs from
      /// the edit records, where the string comes before the outcome.
      /// </summary>
      public void         LogActionTriggered(UserIdentification requestedBy , EventOutcome outcome , string actionId )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          size += EventOutcomeMarshaller.SizeOf(outcome);
          size += StringMarshaller.SizeOf(actionId);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_ACTION_TRIGGERED, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
          StringMarshaller.Encode(byteStream.Writer, actionId, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Only the requesting user follows the header. There is no outcome or detail field for this
      /// event.
      /// </summary>
      public void         LogSystemSecureWipe(UserIdentification requestedBy  )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_SYSTEM_SECURE_WIPE, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// No arguments: the request is the bare 9-byte header, as in Unregister and
      /// LogIntegrityGuardTriggered.
      /// </summary>
      public void         LogReinstallationConfirmed ()
      {
         int size = 9;
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_REINSTALLATION_CONFIRMED, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Sends no user. The reason is the only argument after the header and is encoded without
      /// mBrokers.
      /// </summary>
      public void         LogSystemReinstalled(ReinstallReason reason  )
      {
         int size = 9;
          size += ReinstallReasonMarshaller.SizeOf(reason);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_SYSTEM_REINSTALLED, mConnectionHandler);
          ReinstallReasonMarshaller.Encode(byteStream.Writer, reason, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Two strings, item then status, with no user identification. Both are sized and written by
      /// StringMarshaller exactly as passed.
      /// </summary>
      public void         LogSystemStatusChanged(string item , string status )
      {
         int size = 9;
          size += StringMarshaller.SizeOf(item);
          size += StringMarshaller.SizeOf(status);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_SYSTEM_STATUS_CHANGED, mConnectionHandler);
          StringMarshaller.Encode(byteStream.Writer, item, mConnectionHandler);
          StringMarshaller.Encode(byteStream.Writer, status, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// The job is the first argument and needs mBrokers; the status after it does not. No
      /// requesting user is sent with this request.
      /// </summary>
      public void         LogJobStatusChanged(Job item , JobStatus status )
      {
         int size = 9;
          size += JobMarshaller.SizeOf(item);
          size += JobStatusMarshaller.SizeOf(status);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_JOB_STATUS_CHANGED, mConnectionHandler);
          JobMarshaller.Encode(byteStream.Writer, item, mConnectionHandler, mBrokers);
          JobStatusMarshaller.Encode(byteStream.Writer, status, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Sends requestedBy, the jobs list, then the action. JobsMarshaller sizes and writes the
      /// whole list in one call and, like the user marshaller, needs mBrokers.
      /// </summary>
      public void         LogJobAction      (UserIdentification requestedBy , List<Job> items , JobAction action )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          // A single SizeOf covers the whole list. For example, more jobs give a larger buffer,
          // with the 9-byte header and the other two terms unchanged.
          size += JobsMarshaller.SizeOf(items);
          size += JobActionMarshaller.SizeOf(action);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_JOB_ACTION, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          JobsMarshaller.Encode(byteStream.Writer, items, mConnectionHandler, mBrokers);
          JobActionMarshaller.Encode(byteStream.Writer, action, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Another header-only request with no arguments. The buffer is exactly the 9 header bytes.
      /// </summary>
      public void         LogIntegrityGuardTriggered()
      {
         int size = 9;
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_INTEGRITY_GUARD_TRIGGERED, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// rawMessage, serverTime and severity are sent in that order. serverTime is a string passed
      /// through as given; nothing here parses or checks it.
      /// </summary>
      public void         LogRawMessage     (string rawMessage , string serverTime , EventSeverity severity )
      {
         int size = 9;
          size += StringMarshaller.SizeOf(rawMessage);
          size += StringMarshaller.SizeOf(serverTime);
          // Severity is sized by its own marshaller, like the other enum-like arguments, instead
          // of being counted as a fixed width.
          size += EventSeverityMarshaller.SizeOf(severity);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_RAW_MESSAGE, mConnectionHandler);
          StringMarshaller.Encode(byteStream.Writer, rawMessage, mConnectionHandler);
          StringMarshaller.Encode(byteStream.Writer, serverTime, mConnectionHandler);
          EventSeverityMarshaller.Encode(byteStream.Writer, severity, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         GC.KeepAlive(this);
      }

      /// <summary>
      /// Defined after the other calls but uses the same four-field edit layout, selected by
      /// SERVERSESSION_LOG_EDIT_WEBDAV_CONFIGURATION.
      /// </summary>
      public void         LogEditWebdavConfiguration(UserIdentification requestedBy , string name , ActionDetail action , EventOutcome outcome )
      {
         int size = 9;
          size += UserIdentificationMarshaller.SizeOf(requestedBy);
          size += StringMarshaller.SizeOf(name);
          size += ActionDetailMarshaller.SizeOf(action);
          size += EventOutcomeMarshaller.SizeOf(outcome);
         ByteStream byteStream = mConnectionHandler.Allocate(size);
         IntMarshaller.Encode(byteStream.Writer, StubId, mConnectionHandler);
         ByteMarshaller.Encode(byteStream.Writer, mModuleId , mConnectionHandler);
         IntMarshaller.Encode(byteStream.Writer, (int)FunctionID.SERVERSESSION_LOG_EDIT_WEBDAV_CONFIGURATION, mConnectionHandler);
          UserIdentificationMarshaller.Encode(byteStream.Writer, requestedBy, mConnectionHandler, mBrokers);
          StringMarshaller.Encode(byteStream.Writer, name, mConnectionHandler);
          ActionDetailMarshaller.Encode(byteStream.Writer, action, mConnectionHandler);
          EventOutcomeMarshaller.Encode(byteStream.Writer, outcome, mConnectionHandler);
         ByteStream result = mConnectionHandler.Send(byteStream, true);
         mConnectionHandler.Free(result);
         // As in every call here, this runs after the reply is freed, so the proxy stays reachable
         // for the whole request.
         GC.KeepAlive(this);
      }
   }
}
