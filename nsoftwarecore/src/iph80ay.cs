/*
 * Runs an SFTP client session over an SSH channel: connecting opens a "session" channel, requests
 * the sftp subsystem and negotiates the protocol version, and every later call performs one remote
 * file operation. Public do* methods store their argument and call beginAction with an action
 * code; beginAction marks the action busy under the monitor lock, runs it, and in a finally clears
 * remoteDir and restores the previous action. Requests are built by _makePacket and sent by
 * _sendPacket, which patches in length and request id, writes to the channel and blocks in
 * _getPacket until _processIncoming has reassembled a complete reply from raw channel data into
 * incomingQueue. Relative paths are joined to cwd, and listings and transfers report progress
 * through _fire* methods that forward to the owner when it is an iph80bh.
 */
using nsoftware.core.j2cs;
using System;
using System.IO;
namespace nsoftware.core
{
	/// <summary>
	/// Builds on iph80cb for the connection, the monitor lock and config handling, and overrides
	/// connect, close and incoming-data processing for SFTP.
	/// </summary>
	internal class iph80ay : iph80cb
	{
		// SFTP packet types.
		private const byte SSH_FXP_INIT = 1;
		private const byte SSH_FXP_VERSION = 2;
		private const byte SSH_FXP_OPEN = 3;
		private const byte SSH_FXP_CLOSE = 4;
		private const byte SSH_FXP_READ = 5;
		private const byte SSH_FXP_WRITE = 6;
		private const byte SSH_FXP_SETSTAT = 9;
		private const byte SSH_FXP_FSETSTAT = 10;
		private const byte SSH_FXP_OPENDIR = 11;
		private const byte SSH_FXP_READDIR = 12;
		private const byte SSH_FXP_REMOVE = 13;
		private const byte SSH_FXP_MKDIR = 14;
		private const byte SSH_FXP_RMDIR = 15;
		private const byte SSH_FXP_REALPATH = 16;
		private const byte SSH_FXP_STAT = 17;
		private const byte SSH_FXP_RENAME = 18;
		/// <summary>
		/// Reply types start here; _sendPacket accepts either the expected reply type or STATUS for
		/// every request.
		/// </summary>
		private const byte SSH_FXP_STATUS = 101;
		private const byte SSH_FXP_HANDLE = 102;
		private const byte SSH_FXP_DATA = 103;
		private const byte SSH_FXP_NAME = 104;
		private const byte SSH_FXP_ATTRS = 105;

		// *** Class Internals ***
		private static String[] sftpMessages = new String[] { "OK", "end of file reached", "no such file", "permission denied", "general failure", "bad message",  "no connection", "connection lost",  "unsupported" };
		/// <summary>
		/// Base instant that formatDate adds server milliseconds to; set once by the static
		/// constructor.
		/// </summary>
		private static DateTime minDate;

		static iph80ay()
		{
			// minDate is midnight 1/1/1970 UTC
			DateTime minJavaDate = new DateTime(1970, 1, 1);
			minDate = (DateTime)(minJavaDate.ToUniversalTime() + TimeZone.CurrentTimeZone.GetUtcOffset(minJavaDate));
		}
	
		/// <summary>
		/// Stays 0 until connect and then decides the status text source, the open-flag words and
		/// the attribute layout.
		/// </summary>
		public int sftpVersion = 0; // Currently negotiated protocol version.
		/// <summary>
		/// Sent in SSH_FXP_INIT and settable through the ProtocolVersion config; the negotiated
		/// version is the smaller of this and the server's reply.
		/// </summary>
		private int requestedVersion = 3; // Protocol version with which to negotiate.
		/// <summary>
		/// Reset to 0 by every _sendPacket and set only when the reply is STATUS; callers read it
		/// after a call that allowed a non-zero code, such as 1 ending a listing or download.
		/// </summary>
		private int status = 0; // Status from most recently processed response.
		/// <summary>
		/// Action code running in beginAction, 0 when idle; _openFile reads it to choose the open
		/// mode.
		/// </summary>
		private int currentAction = 0;
		/// <summary>
		/// Created during connect; every request is written to it.
		/// </summary>
		private iph80ax channel = null;

		/// <summary>
		/// Cleared by the DisableRealPath config; when false, cwd is built by joining strings only,
		/// without asking the server.
		/// </summary>
		private bool useRealpath = true;
		private String cwd = "";
		// - Remote File Settings -
		private String remoteFile = iph80cp.empty;
		/// <summary>
		/// One-shot argument of the last do* call (target to delete, create, remove, rename to or
		/// change to); beginAction clears it after every action.
		/// </summary>
		private String remoteDir = iph80cp.empty;
		private String localFile = iph80cp.empty;
		private bool ignoreFileMaskCasing = true;
		// - Transfer Settings - 
		private nsoftware.core.j2cs.iph80d downloadDataMethod = null;
		private nsoftware.core.j2cs.iph80d uploadDataMethod = null;
		private long fileOffset = 0;
		private int maxFileData = 0;
		private byte[] buffer = null; // Buffer to hold the incoming packet length.
		/// <summary>
		/// Count of the 4 length bytes gathered so far for the packet being reassembled.
		/// </summary>
		private int bufferPos = 0;
		private int incomingPacketLength = 0;
		private byte[] incomingPacket = null;
		private int incomingPos = 0;
		/// <summary>
		/// Complete reply packets, filled by _processIncoming and drained front first by
		/// _getPacket.
		/// </summary>
		private nsoftware.core.j2cs.iph80c incomingQueue = new nsoftware.core.j2cs.iph80c();
		private int state = 0; // 0 when not waiting on packet, 1 when just read packet length (waiting on packet).

		/// <summary>
		/// Incremented before each non-INIT request, so ids run 1, 2, 3...; a reply carrying any
		/// other id is rejected.
		/// </summary>
		private int lastRequestId = 0;
		/// <summary>
		/// Server handle of the open file, or EMPTY_HANDLE when none; action 12 picks path-based
		/// SETSTAT while it is empty.
		/// </summary>
		private byte[] fileHandle = iph80cp.EMPTY_HANDLE;
		private byte[] dirHandle = iph80cp.EMPTY_HANDLE;
		/// <summary>
		/// Cached result of the last stat; cleared when RemoteFile changes so getFileAttributes
		/// fetches it again.
		/// </summary>
		private iph80ch fileAttributes = null;
		private String fileTimeFormat = iph80cp.empty;
		private nsoftware.core.j2cs.iph80c dirQueue = new nsoftware.core.j2cs.iph80c();
		private bool overwrite = false;
		private iph80bh targetClient = null;

		/// <summary>
		/// setMaxFileData(32768) also allocates the incoming packet buffer, so the object can
		/// receive replies as soon as it is built.
		/// </summary>
		public iph80ay(Object owner, Object target) : base(owner, target)
		{
			if (owner is iph80bh)
			{
				targetClient = (iph80bh)owner;
			}
			buffer = new byte[4];
			setLocalFileTransfer(true);
			setRemoteFileTransfer(true);
			setMaxFileData(32768);
		}

		public nsoftware.core.j2cs.iph80c getDirListing() 
		{
			return dirQueue;
		}
		public bool getIdle() 
		{
			return currentAction == 0;
		} 
		public int getMaxFileData() 
		{
			return maxFileData;
		} 
		public bool getOverwrite() 
		{
			return overwrite;
		} 
		public String getLocalFile() 
		{
			return localFile;
		} 
		public String getRemoteFile() 
		{
			return remoteFile;
		} 
		/// <summary>
		/// Returns the working directory, not the pending remoteDir argument.
		/// </summary>
		public String getRemoteDir() 
		{
			lock (monitor)
			{
				return cwd;
			}

		} 
		public void doAction(int action) 
		{
			beginAction(action);
		} 
		public void setRemoteDir(String val) 
		{
			remoteDir = val;
		} 
		public void setMaxFileData(int val) 
		{
			// Clamped to 4096..131072; e.g. 200000 becomes 131072 and 1000 becomes 4096.
			maxFileData = Math.Max(4096, Math.Min(val, 131072));
			// Leaves room for reply headers around the data and never goes below 32768; e.g.
			// 131072 gives 131328, 4096 gives 32768.
			int maxPacket = Math.Max(maxFileData + 256, 32768);
			incomingPacket = new byte[maxPacket];
		}
		public void setOverwrite(bool val) 
		{
			overwrite = val;
		} 
		public void setLocalFile(String val) 
		{
			localFile = val;
		} 
		public void setRemoteFile(String val) 
		{
			remoteFile = val;
			// The cached attributes described the previous file.
			fileAttributes = null;
		} 
		public void doSetRemoteDir(String val) 
		{
			// Holding the lock across both steps keeps another caller from replacing remoteDir
			// before action 11 reads it; the lock is reentrant, so beginAction can take it again.
			lock (monitor)
			{
				setRemoteDir(val);
				beginAction(11);
			}
		}
		public void doAppend() 
		{
			beginAction(5);
		} 
		public void doDeleteFile(String val) 
		{
			setRemoteDir(val);
			beginAction(6);
		} 
		public void doDownload() 
		{
			beginAction(3);
		} 
		/// <summary>
		/// Action 0 skips the busy check and goes straight to _beginClose.
		/// </summary>
		public override void doClose() 
		{
			beginAction(0);
		}
		public void doListDirectory() 
		{
			beginAction(8);
		} 
		protected internal override void _doConnect() 
		{
			beginAction(1);
		}
		public void doCreateDirectory(String val) 
		{
			setRemoteDir(val);
			beginAction(9);
		} 
		public void doRemoveDirectory(String val) 
		{
			setRemoteDir(val);
			beginAction(10);
		} 
		/// <summary>
		/// val is the new name; RemoteFile names the existing file, joined to cwd.
		/// </summary>
		public void doRenameFile(String val) 
		{
			setRemoteDir(val);
			beginAction(7);
		} 
		public void setDataDest(nsoftware.core.j2cs.iph80d val) 
		{
			downloadDataMethod = val;
		} 
		public void doUpload() 
		{
			beginAction(4);
		} 
		public void setDataSource(nsoftware.core.j2cs.iph80d val) 
		{
			uploadDataMethod = val;
		} 
		/// <summary>
		/// Handles five settings by name: a get returns the current value as a string, a set stores
		/// the parsed value and returns empty; other names go to the base class.
		/// </summary>
		protected internal override String config(iph80d6 parser) 
		{
			if (parser.isType("FileTimeFormat"))
			{
				if (parser.isGet())
				{
					return fileTimeFormat;
				}
				else
				{
					fileTimeFormat = parser.getvalue();
				}

			}
			else if (parser.isType("DisableRealPath"))
			{
				if (parser.isGet())
				{
					// Stored inverted: DisableRealPath true means useRealpath false.
					return iph80cp.empty + (!useRealpath);
				}
				else
				{
					useRealpath = !parser.getbool();
				}

			}

			else if (parser.isType("MaxFileData"))
			{
				if (parser.isGet())
				{
					return iph80cp.empty + getMaxFileData();
				}
				else
				{
					setMaxFileData(parser.getint());
				}

			}
			else if (parser.isType("ProtocolVersion"))
			{
				if (parser.isGet())
				{
					return iph80cp.empty + requestedVersion;
				}
				else
				{
					requestedVersion = parser.getint();
				}

			}
			else if (parser.isType("IgnoreFileMaskCasing"))
			{
				if (parser.isGet())
				{
					return iph80cp.empty + ignoreFileMaskCasing;
				}
				else
				{
					ignoreFileMaskCasing = parser.getbool();
				}

			}
			else
			{
				return base.config(parser);
			}

			return iph80cp.empty;
		}
		/// <summary>
		/// Runs one action synchronously on the caller's thread; iph80bq errors from the work are
		/// passed to _postException, and the finally always clears remoteDir, restores
		/// currentAction and calls _endAction.
		/// </summary>
		private void beginAction(int type) 
		{
			// Read before the lock and restored in the finally; during connect's nested
			// doSetRemoteDir this is 0, so the nested call restores 0 and connect then sets 1
			// itself.
			int prevAction = currentAction;
			lock (monitor)
			{
				if (type == 0)
				{
					// doClose mustn't throw even if we're still handling another action.
					_beginClose();
					return;
				}
				// Only one action at a time; a second caller gets error 143 instead of waiting.
				if (currentAction != 0)
				{
					throw new iph80bq(143, "Busy performing current action.");
				}
				currentAction = type;
			}
			_checkRuntimeLicense();

			// Connect and change-directory may run before a connection exists; other actions call
			// setIdleTimeout(true) when not connected.
			switch (type)
			{
				case 1:
					// Connect 
				case 2:
				case 11:
					// SetCurrentDir
					break;
				default:
					if (!isConnected())
					{
						setIdleTimeout(true);
					}
					break;
			}
			try 
			{
				try
				{
					iph80f packet = null;
					iph80f response = null;
					String newPath = null;
	
					switch (type) 
					{
						case 1:
							// Connect
							base._doConnect();
							_checkRuntimeLicense();
							// SFTP version negotiation starts here.
							channel = newChannel("session");
	
							// Request subsystem.
							_requestChannelRequest(channel, "subsystem", "sftp");
	
							// INIT has no request id; its body is just the requested version.
							packet = _makePacket(SSH_FXP_INIT);
							packet.setInt(requestedVersion);
		
							// VERSION replies have no request id, so _sendPacket skips the id
							// check for them.
							response = _sendPacket(packet, SSH_FXP_VERSION, 0);
							int responseVersion = response._getInt();
							if (responseVersion > 3)
							{
								String msg = "The SFTP server uses an unsupported SFTP protocol version (" + responseVersion + ").";
								throw new iph80bq(1102, msg);
							}
							// e.g. requesting 3 from a server that answers 2 yields 2.
							sftpVersion = Math.Min(requestedVersion, responseVersion);
							_trace("Negotiated SFTP protocol draft version: " + sftpVersion);
	
							// Retrieve cwd using the realpath of the current value.
							if (useRealpath)
							{
								try
								{
									// Turns the starting cwd into the server's absolute form with
									// a trailing delimiter.
									cwd = _resolvePath(cwd);
								}
								catch (iph80bq exce)
								{
									String msg = "Could not set initial remote path: " + exce._getMessage();
									_fireError(exce.getCode(), msg);
									cwd = iph80cp.empty;
									// Cleared so the nested action passes the busy check, then set
									// back to 1 for the rest of connect.
									currentAction = 0;
									doSetRemoteDir("./");
									currentAction = 1;
								}
							}
							break;
						case 2:
							break;
						case 3:
							// Download
							_receiveFile();
							break;
						case 4:
							// Upload
						case 5:
							// Append
							_sendFile();
							break;
						case 6:
							// Delete file
							String deleteTarget = "";
							// A path starting with the delimiter is used as given; any other is
							// joined to cwd.
							if (remoteDir.StartsWith(iph80cp.delim))
							{
								deleteTarget = remoteDir;
							}
							else
							{
								deleteTarget = System.IO.Path.Combine(cwd, remoteDir);
							}
							packet = _makePacket(SSH_FXP_REMOVE);
							packet.setString(deleteTarget);
							_sendPacket(packet, SSH_FXP_STATUS, 0);
							break;
						case 7:
							// Rename file
							String targetFile = "";
							if (remoteDir.StartsWith(iph80cp.delim))
							{
								targetFile = remoteDir;
							}
							else
							{
								targetFile = System.IO.Path.Combine(cwd, remoteDir);
							}
							// Version 1 cannot rename; the request is refused before anything is
							// sent.
							if (sftpVersion == 1)
							{
								String msg = "Server does not support renaming (version " + sftpVersion + ").";
								throw new iph80bq(1104, msg);
							}
							newPath = System.IO.Path.Combine(cwd, remoteFile);

							packet = _makePacket(SSH_FXP_RENAME);
							// Old path (cwd plus RemoteFile) goes first, the new path second.
							packet.setString(newPath);
							packet.setString(targetFile);
							_sendPacket(packet, SSH_FXP_STATUS, 0);
							break;
						case 8:
							// List directory
							_fetchDirListing();
							break;
						case 9:
							// Create directory
							String mkdirTarget = "";
							if (remoteDir.StartsWith(iph80bz.delim))
							{
								mkdirTarget = remoteDir;
							}
							else
							{
								mkdirTarget = System.IO.Path.Combine(cwd, remoteDir);
							}
							packet = _makePacket(SSH_FXP_MKDIR);
							packet.setString(mkdirTarget);
							// Attribute flag word of 0, so no attributes are sent with the new
							// directory.
							packet.setInt(0);
							_sendPacket(packet, SSH_FXP_STATUS, 0);
							break;
						case 10:
							// Remove directory
							String remTarget = "";
							if (remoteDir.StartsWith(iph80bz.delim))
							{
								remTarget = remoteDir;
							}
							else
							{
								remTarget = System.IO.Path.Combine(cwd, remoteDir);
							}
							packet = _makePacket(SSH_FXP_RMDIR);
							packet.setString(remTarget);
							_sendPacket(packet, SSH_FXP_STATUS, 0);
							break;
						case 11:
							// Sets current dir.
							newPath = remoteDir;
							// An empty argument means the current directory.
							if (newPath == null || newPath.Length == 0)
							{
								newPath = "." + iph80bz.delim;
							}
							// System.IO.Path.Combine returns the argument alone when it is rooted;
							// e.g. cwd "/home/u/" and "docs" give "/home/u/docs", then a delimiter
							// is appended.
							newPath = System.IO.Path.Combine(cwd, newPath);
		
							if (newPath.EndsWith(iph80bz.delim) == false)
							{
								newPath += iph80bz.delim;
							}
	
							// Without a connection or with realpath disabled, the joined string is
							// stored unresolved.
							if (isConnected() && useRealpath)
							{
								newPath = _resolvePath(newPath);
							}
							cwd = newPath;
	
							// The old listing belonged to the previous directory.
							dirQueue.Clear();
							break;
						case 12:
							// Set file attributes
							if (fileHandle == iph80cp.EMPTY_HANDLE)
							{
								newPath = System.IO.Path.Combine(cwd, remoteFile);
								packet = _makePacket(SSH_FXP_SETSTAT);
								packet.setString(newPath);
							}
							else
							{
								packet = _makePacket(SSH_FXP_FSETSTAT);
								packet.setString(fileHandle);
							}
							fileAttributes._stamp(packet, sftpVersion);
							_sendPacket(packet, SSH_FXP_STATUS, 0);
							_getFileAttributes();
							break;
						case 13:
							// Get file attributes
							_getFileAttributes();
							break;
						default:
							break;
					}
				}
				catch (iph80bq exc) 
				{
					_postException(exc);
				}
			} 
			finally 
			{
				lock (monitor)
				{
					// Clearing the one-shot argument keeps a later action from reusing it.
					remoteDir = "";
					currentAction = prevAction;
					_endAction();
				}
			}
		}
		/// <summary>
		/// Stats cwd plus RemoteFile and caches the parsed attributes; any non-zero status, such as
		/// a missing file, throws from _sendPacket.
		/// </summary>
		private void _getFileAttributes() 
		{
			String path = System.IO.Path.Combine(cwd, remoteFile);
			iph80f packet = _makePacket(SSH_FXP_STAT);
			packet.setString(path);
			// Version 4 and later expect a flag word naming the attributes wanted.
			if (sftpVersion >= 4)
			{
				// Request all attribute fields.
				packet.setInt(65535);
			}
			iph80f response = _sendPacket(packet, SSH_FXP_ATTRS, 0);
			fileAttributes = new iph80ch(response, sftpVersion);
		}
		/// <summary>
		/// Layout: 4-byte length at offset 0, type byte at offset 4, and for every type but INIT a
		/// 4-byte id at offset 5; _sendPacket patches both placeholders.
		/// </summary>
		private iph80f _makePacket(byte type) 
		{
			iph80f packet = new iph80f();
			// Length, filled in when sending.
			packet.setInt(0);
			packet.setByte(type);
			if (type != SSH_FXP_INIT)
			{
				// Request id, filled in when sending.
				packet.setInt(0);
			}
			return packet;
		}
		/// <summary>
		/// Sends one request and blocks for its reply, which must be the expected type or STATUS
		/// and must carry the request's id. A STATUS of 0 or allowedStatus is returned with status
		/// set; any other code throws 1103. The returned packet is positioned after the id, or
		/// after the status code for STATUS.
		/// </summary>
		private iph80f _sendPacket(iph80f packet, byte expectedType, int allowedStatus) 
		{
			lock (monitor)
			{
				status = 0;
				// The length excludes its own 4 bytes; e.g. a 9-byte packet of length, type and id
				// gets length 5.
				packet.setUintAt(0, (long)(packet.getLength() - 4));
				if (packet.getByteAt(4) != SSH_FXP_INIT)
				{
					packet.setUintAt(5, (long)(++lastRequestId));
				}
				channel.write(packet.getBuffer(), 0, packet.getLength());
				iph80f response = _getPacket();
				if (iph80d8.getType(response) != expectedType && iph80d8.getType(response) != SSH_FXP_STATUS)
				{
					String msg = "Received invalid response from server (response type " + iph80d8.getType(response) + " != " + expectedType + ").";
					throw new iph80bq(1105, msg);
				}
				// VERSION has no id field, so its body starts right after the type.
				if (iph80d8.getType(response) != SSH_FXP_VERSION)
				{
					int responseId = response._getInt();
					if (responseId != lastRequestId)
					{
						String msg = "Received invalid response from server (response id " + responseId + " != " + lastRequestId + ").";
						throw new iph80bq(1105, msg);
					}
				}
				if (iph80d8.getType(response) == SSH_FXP_STATUS)
				{
					status = response._getInt();
					if (status != 0 && status != allowedStatus)
					{
						String desc = "";
						// Versions up to 2 send no message text, so the text comes from
						// sftpMessages indexed by the code; later versions read the server's text.
						if (sftpVersion <= 2)
						{
							desc = sftpMessages[status];
						}
						else
						{
							desc = response._getString();
						}
						// e.g. status 3 with server text "Permission denied" gives "3: Permission
						// denied".
						String msg = status + (desc.Length > 0 ? ": " + desc : "");
						throw new iph80bq(1103, msg);
					}
				}
				// Pumps events until the channel window is positive before handing the reply back.
				while (channel.getWindowSize() <= 0)
				{
					doEvents();
				}
				return response;
			}
		}
		/// <summary>
		/// Pumps doEvents until _processIncoming queues a packet; a disconnect or any error other
		/// than code 301 throws at once. A 301 error is held and rethrown only after a packet has
		/// been dequeued, so that packet is consumed rather than left for the next request.
		/// </summary>
		protected internal iph80f _getPacket() 
		{
			iph80bq heldException = null;

			while (incomingQueue.getCount() == 0)
			{
				try
				{
					doEvents();
				}
				catch (iph80bq exce)
				{
					heldException = new iph80bq(exce);
					if (heldException.getCode() != 301)
					{
						throw heldException;
					}
				}

				if (isConnected() == false)
				{
					String msg = "Encountered error while waiting for packet: server disconnected.";
					throw new iph80bq(1001, msg);
				}
			}
			iph80f temp = (iph80f)incomingQueue.getItem(0);
			incomingQueue.remove(0);
			if (heldException != null) 
			{
				throw heldException;
			}
			return temp;
		} 

		/// <summary>
		/// Sends CLOSE for a real handle and requires status 0; EMPTY_HANDLE sends nothing.
		/// </summary>
		private void _cleanHandle(byte[] handle) 
		{
			if (iph80al.arrayEqual(handle, iph80cp.EMPTY_HANDLE) == false) 
			{
				iph80f closeReq = _makePacket(SSH_FXP_CLOSE);
				closeReq.setString(handle);
		
				_sendPacket(closeReq, SSH_FXP_STATUS, 0);
			}

		}
		private void _sendOpenDir(String path) 
		{
			iph80f packet = _makePacket(SSH_FXP_OPENDIR);
			packet.setString(path);
			iph80f response = _sendPacket(packet, SSH_FXP_HANDLE, 0);
			// Only reached on a HANDLE reply; a failing status throws before dirHandle changes.
			dirHandle = response.getBytes();
		}
		private void _cleanDirHandle() 
		{
			_cleanHandle(dirHandle);
			// Reset only after CLOSE succeeds; if CLOSE throws, the old handle stays.
			dirHandle = iph80cp.EMPTY_HANDLE;
		}
		/// <summary>
		/// Opens cwd, or "./" when it is empty, then repeats READDIR until a STATUS of 1 (end of
		/// file) or 0; each NAME reply can carry several entries, and each one matching RemoteFile
		/// as a mask is reported through _fireDirectoryList.
		/// </summary>
		private void _fetchDirListing() 
		{
			dirQueue.Clear();
			String path = (cwd != null && !cwd.Equals(iph80cp.empty)) ? cwd : "./";
			_sendOpenDir(path);
			iph80f request;
			bool ignoreEOF = false;
			try
			{
				_fireStartTransfer(1);
				do
				{
					request = _makePacket(SSH_FXP_READDIR);
					request.setString(dirHandle);
					// Allowing status 1 returns the end-of-list STATUS instead of throwing.
					iph80f name = _sendPacket(request, SSH_FXP_NAME, 1);
					if (iph80d8.getType(name) == SSH_FXP_NAME)
					{
						int countNames = name._getInt();
						for (int i = 0; i < countNames; i++)
						{
							String fileName = name._getString();
							String longName = name._getString();

							// Parsing the attributes advances the reply past this entry, so the
							// next name is read from the right place.
							iph80ch entryAttributes = new iph80ch(name, sftpVersion);

							iph80cz listing = new iph80cz(longName, fileName, entryAttributes.isDir, entryAttributes.fileSize, formatDate(entryAttributes.modTime));
							if (remoteFile == null || remoteFile.Length == 0
								|| iph80b0.convertTextToRegex(fileName, remoteFile, ignoreFileMaskCasing))
							{
								// If there's a remote file mask, only add to directory listing if the file name matches
								// the file mask.
								_fireDirectoryList(listing);
							}
						}
					}
					else if (iph80d8.getType(name) == SSH_FXP_STATUS)
					{
						if (status == 1 || status == 0)
						{
							ignoreEOF = true;
						}
					}

				} while (ignoreEOF == false);
			}
			finally
			{
				// Finally clause here in case server errors our readdir request, preventing us from closing.
				_cleanDirHandle();
			}

			// Fires only when the loop and the handle close both complete without throwing.
			_fireEndTransfer(1);
		}

		/// <summary>
		/// Opens cwd plus RemoteFile in the mode of the current action and stores the handle;
		/// fileOffset restarts at 0, or at the remote size for append.
		/// </summary>
		private void _openFile()
		{
			if (remoteFile.Length == 0)
			{
				String msg = "You must set RemoteFile before attempting a download or upload.";
				throw new iph80bq(1107, msg);
			}

			// Upload skips the stat since the file may not exist yet; download and append need
			// fileAttributes for the file size.
			if (currentAction != 4)
			{
				_getFileAttributes();
			}
			String finalPath = System.IO.Path.Combine(cwd, remoteFile);
			iph80f packet = _makePacket(SSH_FXP_OPEN);
			packet.setString(finalPath);
			fileOffset = 0;

			switch (currentAction) 
			{
				case 3:
					// Download
					if (sftpVersion <= 4) 
					{
						packet.setInt(1);
					}
					else
					{
						packet.setInt(2);
					}
					break;
				case 4:
					// Upload
					if (sftpVersion <= 4)
					{
						// write | create, then truncate or exclusive.
						packet.setInt(10 | (overwrite ? 16 : 32));
					}
					else
					{
						packet.setInt(overwrite ? 1 : 0);
					}
					break;
				case 5:
					// Append
					if (sftpVersion <= 4)
					{
						packet.setInt(14);
					}
					else
					{
						packet.setInt(11);
					}
					// Writes start at the current remote size; e.g. a 1000-byte file makes the
					// first write land at offset 1000.
					fileOffset = fileAttributes.fileSize;
					break;
			}
			// Empty attributes.
			packet.setInt(0);
			// Version 4 and later add a type byte after the flag word.
			if (sftpVersion >= 4)
			{
				packet.putByte(1);
			}

			iph80f handleResp = _sendPacket(packet, SSH_FXP_HANDLE, 0);
			fileHandle = handleResp.getBytes();
		}
		private void _cleanFileHandle() 
		{
			_cleanHandle(fileHandle);
			fileHandle = iph80cp.EMPTY_HANDLE;
		}

		/// <summary>
		/// Downloads into downloadDataMethod or, when null, into a newly opened localFile, refused
		/// if it exists and overwrite is false. Reads up to maxFileData bytes at increasing offsets
		/// until a STATUS of 1 (end of file); errors are posted rather than thrown so the sink is
		/// still closed.
		/// </summary>
		private void _receiveFile() 
		{
			lock (monitor)
			{
				// localClose decides whether a caller-given sink is closed; a sink opened here is
				// always closed.
				bool closeOutput = localClose;
				nsoftware.core.j2cs.iph80d dataSource = downloadDataMethod;
				if (dataSource == null)
				{
					if (localFile.Length == 0)
					{
						String msg = "You must set LocalFile or DownloadStream before attempting to download.";
						throw new iph80bq(1107, msg);
					}
					nsoftware.core.j2cs.iph80n tempFile = new nsoftware.core.j2cs.iph80n(localFile);
					if (!overwrite && tempFile._exists())
					{
						String msg = "Cannot download file: LocalFile exists and Overwrite is set to false.";
						throw new iph80bq(1108, msg);
					}
					try
					{
						dataSource = new nsoftware.core.j2cs.iph80b(localFile, !overwrite);
					}
					catch (System.IO.IOException exce)
					{
						String msg = "Cannot create file: " + iph80bq._getMessage(exce);
						throw new iph80bq(306, msg);
					}
					closeOutput = true;
				}
				try
				{
					try
					{
						_checkRuntimeLicense();
						_openFile();
						_fireStartTransfer(1);
						long bytesRead = 0;
						double fileSize = fileAttributes.fileSize;
						int percentDone = -1;
						bool done = false;
						iph80f readRequest;
						do 
						{
							if (isConnected() == false)
							{
								String msg = "Connection closed unexpectedly.";
								throw new iph80bq(32000, msg);
							}

							readRequest = _makePacket(SSH_FXP_READ);
							readRequest.setString(fileHandle);
							// The offset is bytesRead, so each read continues where the last data
							// ended even when the server returns fewer bytes than asked.
							readRequest.setLong(bytesRead);
							readRequest.setInt(maxFileData);
							iph80f response = _sendPacket(readRequest, SSH_FXP_DATA, 1);

							if (iph80d8.getType(response) == SSH_FXP_DATA)
							{ 
								byte[] data = response.getBytes();
								bytesRead += data.Length;
								dataSource._writeBytes(data);
								// Avoid misreporting download percentage if the server returns a 0-size file.
								percentDone = fileSize != 0 ? (int)(bytesRead / fileSize * 100) : -1;
								_fireTransfer(1, bytesRead, percentDone, data);
							}
							else if (iph80d8.getType(response) == SSH_FXP_STATUS)
							{
								// A STATUS of 0 keeps looping; only end of file stops it.
								done = status == 1;
							}

						} while (done == false);
					}
					catch (iph80bq exce)
					{
						_postException(new iph80bq(exce));
					}
					catch (System.IO.IOException exce)
					{
						String msg = "Cannot write LocalFile: " + iph80bq._getMessage(exce);
						_postException(new iph80bq(304, msg));
					}
				}
				finally
				{
					if (dataSource != null && closeOutput)
					{
						try
						{
							dataSource._close();
						}
						catch (System.IO.IOException)
						{
							// Unable to close output data source.
						}
					}
				}
				// The file handle is closed unless the posted error has code 201, in which case it
				// is left as is.
				if (!(pendingException != null && pendingException.getCode() == 201))
				{
					_cleanFileHandle();
				}
			}
			_fireEndTransfer(1);
		}
		/// <summary>
		/// Uploads from uploadDataMethod or from localFile, which must exist; each chunk is written
		/// at fileOffset and must get status 0 before the next is read.
		/// </summary>
		private void _sendFile() 
		{
			double localSize = 0;
			lock (monitor)
			{
				bool closeInput = localClose;
				nsoftware.core.j2cs.iph80d dataSource = uploadDataMethod;
				if (dataSource == null)
				{
					if (localFile.Length == 0)
					{
						String msg = "You must set LocalFile or UploadStream before attempting to upload.";
						throw new iph80bq(1107, msg);
					}
					nsoftware.core.j2cs.iph80n tempFile = new nsoftware.core.j2cs.iph80n(localFile);
					if (tempFile._exists() == false)
					{
						String msg = "Cannot upload file: LocalFile does not exist.";
						throw new iph80bq(1107, msg);
					}
					// Known only for a local file; a stream source leaves it 0, so progress
					// reports -1.
					localSize = tempFile._length();
					try
					{
						dataSource = new nsoftware.core.j2cs.iph80m(localFile);
					}
					catch (System.IO.IOException exce)
					{
						String msg = "Cannot open LocalFile: " + iph80bq._getMessage(exce);
						throw new iph80bq(303, msg);
					}
					closeInput = true;
				}
				try
				{
					try
					{
						_checkRuntimeLicense();
						_openFile();
						_fireStartTransfer(0);
						int percentDone = -1;
						long bytesSent = 0;
						int byteCount = 0;
						byte[] readBuffer = new byte[maxFileData];
						byte[] rawContents = null;
						iph80f writeRequest;
						while ((byteCount = dataSource._read(readBuffer, 0, readBuffer.Length)) > 0)
						{
							writeRequest = _makePacket(SSH_FXP_WRITE);
							writeRequest.setString(fileHandle);
							writeRequest.setLong(fileOffset);
							writeRequest.setBytes(readBuffer, 0, byteCount);
							// The server replies with a STATUS packet; a non-zero status throws.
							_sendPacket(writeRequest, SSH_FXP_STATUS, 0);
							// Copies exactly the bytes sent, since readBuffer is overwritten on
							// the next read.
							rawContents = new byte[byteCount];
							nsoftware.core.j2cs.iph80k.arraycopy(readBuffer, 0, rawContents, 0, byteCount);

							fileOffset += byteCount;
							bytesSent += byteCount;
							// e.g. 8192 of 32768 bytes sent gives 25.
							percentDone = localSize != 0 ? (int)(bytesSent / localSize * 100) : -1;
							_fireTransfer(0, bytesSent, percentDone, rawContents);
						}
					}
					catch (System.IO.IOException exce)
					{
						// Thrown here and caught by beginAction, after the finally below has
						// closed the source and the remote handle.
						String msg = "Cannot read LocalFile: " + iph80bq._getMessage(exce);
						throw new iph80bq(305, msg);
					}
				}
				finally
				{
					if (dataSource != null && closeInput)
					{
						try
						{
							dataSource._close();
						}
						catch (System.IO.IOException)
						{
							// ignore.
						}
					}
					// Closes the remote handle whether the upload finished or threw.
					_cleanFileHandle();
				}
			}
			_fireEndTransfer(0);
		}
		/// <summary>
		/// Sends REALPATH with status 2 (no such file) allowed so it can raise 1106 naming the
		/// path; otherwise returns the first name with a trailing delimiter, e.g. "/home/u" becomes
		/// "/home/u/".
		/// </summary>
		private String _resolvePath(String path) 
		{
			iph80f pathReq = _makePacket(SSH_FXP_REALPATH);
			pathReq.setString(path);

			iph80f real = _sendPacket(pathReq, SSH_FXP_NAME, 2);
			String msg;
			if (status == 2)
			{
				msg = "Cannot resolve path \"" + path + "\": path does not exist.";
				throw new iph80bq(1106, msg);
			}
			// Name count; only the first entry is used.
			real._getInt();
			path = real._getString();

			if (path.EndsWith(iph80bz.delim) == false)
			{
				path = path + iph80bz.delim;
			}
			return path;
		}
		public bool doesRemoteFileExist() 
		{
			return doesFileExist(remoteFile);
		}

		/*
		 * Uses stat to query the server about a remote file's existence.
		 * Returns true if file exists, false otherwise.
		 */
		public bool doesFileExist(String path) 
		{
			// Check the connection first.
			if (isConnected() == false) 
			{
				// Without a connection it reports false without asking the server.
				return false;
			}
			
			//combine the working directory and relative path
			path = System.IO.Path.Combine(cwd, path);

			// Do the stat.
			iph80f statPacket = _makePacket(SSH_FXP_STAT);
			statPacket.setString(path);
			// Allowing status 2 makes a missing file return false instead of throwing; other
			// failing codes still throw.
			iph80f attrRes = _sendPacket(statPacket, SSH_FXP_ATTRS, 2);

			if (iph80d8.getType(attrRes) == SSH_FXP_STATUS)
			{
				// A STATUS of 0 in place of ATTRS counts as existing.
				return status  != 2;
			}
			else {
				return iph80d8.getType(attrRes) == SSH_FXP_ATTRS;
			}

		}

		public iph80ch getFileAttributes()
		{
			if (fileAttributes == null)
			{
				// Goes through beginAction, so it throws busy if another action is running.
				doAction(13);
			}
			return fileAttributes;
		}
		public void setFileAttributes(iph80ch val) 
		{
			fileAttributes = val;
		} 
		public void doSetFileAttributes() 
		{
			doAction(12);
		}
		/// <summary>
		/// Adds the milliseconds to minDate and formats in local time: FileTimeFormat when set,
		/// otherwise "MMM dd  yyyy" for a year before the current one and "MMM dd HH:mm" within the
		/// current year.
		/// </summary>
		private String formatDate(long tempDate) 
		{
			DateTime currDate = System.DateTime.Now;
			DateTime displayDate = minDate.AddMilliseconds((double)tempDate).ToLocalTime();

			if (fileTimeFormat.Length > 0)
			{
				return displayDate.ToString(fileTimeFormat);
			}
			if (displayDate.Year < currDate.Year)
			{
				return displayDate.ToString("MMM dd  yyyy");
			}
			return displayDate.ToString("MMM dd HH:mm");
		}

		// Fire regulars.
		public override void _fireConnected(int statusCode, String description) 
		{
			if (targetClient != null)
			{
				targetClient._fireConnected(statusCode, description);
			}
		}

		/// <summary>
		/// Reassembles SFTP packets from channel data that may split or join them: state 0 gathers
		/// the 4-byte length, state 1 copies that many bytes, then the packet is queued, the state
		/// resets and waiters on the monitor are woken. Bytes left in the same chunk start the next
		/// packet.
		/// </summary>
		protected internal override void _processIncoming(iph80ax src, iph80f packet)
		{
			// Taken as the number of data bytes in this chunk to consume.
			int bytesRead = packet._getInt();
			int readBytes = 0;

			while (bytesRead > 0)
			{
				int tempState = state;

				if (tempState == 0)
				{
					// e.g. with 3 length bytes already held, only 1 more is taken.
					readBytes = Math.Min(bytesRead, 4 - bufferPos);
					packet.getBytes(buffer, bufferPos, readBytes);
					bufferPos += readBytes;
					bytesRead -= readBytes;
					if (bufferPos >= 4)
					{
						incomingPacketLength = iph80aw._getInt32(buffer, 0);
						if (incomingPacketLength < 0)
						{
							String msg = "Received invalid response from server (packet length " + incomingPacketLength + ").";
							throw new iph80bq(1105, msg);
						}
						incomingPos = 0;
						state = 1;
					}
				}
				else
				{
					readBytes = Math.Min(bytesRead, incomingPacketLength - incomingPos);
					int needed = incomingPos + readBytes;
					if (needed > incomingPacket.Length)
					{
						// Grow the buffer as packet data actually arrives.
						int newSize = (int)Math.Min((long)incomingPacketLength, Math.Max((long)incomingPacket.Length * 2, (long)needed));
						byte[] grown = new byte[newSize];
						Array.Copy(incomingPacket, 0, grown, 0, incomingPos);
						incomingPacket = grown;
					}
					packet.getBytes(incomingPacket, incomingPos, readBytes);
					incomingPos += readBytes;
					bytesRead -= readBytes;
					if (incomingPos == incomingPacketLength)
					{
						iph80f p = new iph80f(incomingPacket, 0, incomingPacketLength);
						p.seekForRead();
						incomingQueue.add(p);
						bufferPos = 0;
						state = 0;
						// Wakes _getPacket, which waits in doEvents for incomingQueue to fill.
						iph80y._interrupt(monitor);
					}
				}
			}
		}
		public override void _fireAuthenticationRequest(String serverChallenge, int serverChallengeLen, String promptTemplate, String promptInfo) 
		{
			if (targetClient != null)
			{
				targetClient._fireAuthenticationRequest(serverChallenge, serverChallengeLen, promptInfo);
			}
		}
		/// <summary>
		/// Records each entry in dirQueue before notifying, so getDirListing has entries even when
		/// there is no client.
		/// </summary>
		public void _fireDirectoryList(iph80cz dirListing) 
		{
			dirQueue.add(dirListing);
			if (targetClient != null)
			{
				targetClient._fireDirectoryList(dirListing.entry, dirListing.size, dirListing.date, dirListing.time, dirListing.isDir);
			}
		}
		public override void _fireDisconnected(int statusCode, String description) 
		{
			if (targetClient != null)
			{
				targetClient._fireDisconnected(statusCode, description);
			}
		}
		/// <summary>
		/// Like the other _fire methods, forwards to targetClient and does nothing when the owner
		/// was not an iph80bh.
		/// </summary>
		public void _fireEndTransfer(int direction) 
		{
			if (targetClient != null)
			{
				targetClient._fireEndTransfer(direction);
			}
		}

		public override void _fireError(int errorCode, String description) 
		{
			if (targetClient != null)
			{
				targetClient._fireError(errorCode, description);
			}
		}
		public void _fireStartTransfer(int direction) 
		{
			if (targetClient != null)
			{
				targetClient._fireStartTransfer(direction);
			}
		}
		public void _fireTransfer(int direction, long bytesTransferred, int percentDone, byte[] text) 
	    {
		    if (targetClient != null)
		    {
			    targetClient._fireTransfer(direction, bytesTransferred, percentDone, text);
		    }
	    }
	}
}
