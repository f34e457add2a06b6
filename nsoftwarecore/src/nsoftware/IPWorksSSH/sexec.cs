/*
 * Defines the event-argument types for errors, server host-key checks, status messages, and
 * standard output and error data. Each type stores its data in internal fields that code in the
 * same assembly fills, and exposes that data through read-only properties. The only exception is
 * Accept, which lets a handler pass its decision back.
 */
#region Imports

using System;
using nsoftware.core.j2cs;

#endregion

namespace nsoftware.IPWorksSSH {
public class SexecErrorEventArgs : EventArgs
{
	public int ErrorCode {
		get {
			return _ErrorCode;
		}
	}
	public string Description {
		get {
			return _Description;
		}
	}
	
	internal int _ErrorCode = 0;
	internal string _Description = null;
	
	public SexecErrorEventArgs() {
	}

} // SexecErrorEventArgs

public class SexecSSHServerAuthenticationEventArgs : EventArgs
{
	public byte[] HostKeyB {
		get {
			return _HostKeyB;
		}
	}

	public string HostKey {
		get {
			// Rebuilt from HostKeyB through iph80e.a each time it is read and never cached.
			return iph80e.a(HostKeyB);
		}
	}

	public string Fingerprint {
		get {
			return _Fingerprint;
		}
	}
	
	public string KeyAlgorithm {
		get {
			return _KeyAlgorithm;
		}
	}
	public bool Accept {
		get {
			return _Accept;
		}
		set {
			_Accept = value;
		}
	}
	
	internal byte[] _HostKeyB = null;
	internal string _Fingerprint = null;
	internal string _KeyAlgorithm = null;
	/// <summary>
	/// Starts false, so Accept stays false unless a handler sets it.
	/// </summary>
	internal bool _Accept = false;
	
	public SexecSSHServerAuthenticationEventArgs() {
	}

} // SexecSSHServerAuthenticationEventArgs

public class SexecSSHStatusEventArgs : EventArgs
{
	public string Message {
		get {
			return _Message;
		}
	}
	
	internal string _Message = null;
	
	public SexecSSHStatusEventArgs() {
	}

} // SexecSSHStatusEventArgs

public class SexecStderrEventArgs : EventArgs
{
	public byte[] TextB {
		get {
			return _TextB;
		}
	}

	public string Text {
		get {
			// Derived from TextB on every read, like the Stdout version.
			return iph80e.a(TextB);
		}
	}

	
	internal byte[] _TextB = null;
	
	public SexecStderrEventArgs() {
	}

} // SexecStderrEventArgs

public class SexecStdoutEventArgs : EventArgs
{
	/// <summary>
	/// Returns the stored array itself, so changes made through it affect Text.
	/// </summary>
	public byte[] TextB {
		get {
			return _TextB;
		}
	}

	public string Text {
		get {
			return iph80e.a(TextB);
		}
	}


	internal byte[] _TextB = null;
	
	public SexecStdoutEventArgs() {
	}

} // SexecStdoutEventArgs


} // nsoftware.IPWorksSSH
