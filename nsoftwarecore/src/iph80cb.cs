/*
 * Acts as the client side of an SSH connection: host key checking during Diffie-Hellman key
 * exchange, user authentication, and requests on open channels. Connecting through d(true) or
 * a(host, port) runs aq, which resets state, performs the base connect, and then authenticates for
 * "ssh-connection". The DH reply arrives through an and is verified in a(packet). The host key
 * from the first exchange is kept and compared on every renegotiation. Credentials, the expected
 * key or fingerprint, and the auto-detect mode list come from setters or from the ci settings
 * handler. Log text and host key prompts go to an optional iph80dt listener; channel and error
 * events go to an optional iph80cd.
 */
using System;
using nsoftware.core.j2cs;

namespace nsoftware.core
{
  internal class iph80cb : iph80d8
  {
    /// <summary>
    /// Expected server key; when set, it decides acceptance unless the fingerprint setting or the
    /// listener overrides it.
    /// </summary>
    private iph80h serverPublicKey = null;
    private bool acceptAnyServerKey = false;
    private string serverFingerprint = iph80cp.d;
    private string user = iph80cp.d;
    private string password = iph80cp.d;
    /// <summary>
    /// Host key from the first key exchange; it is null until one is accepted, and later exchanges
    /// must match it.
    /// </summary>
    private iph80h serverHostKey = null;
    /// <summary>
    /// Mode 2 selects password authentication, 3 selects public key, and 1 walks authModeList.
    /// </summary>
    private int authMode = 2;
    /// <summary>
    /// Order in which auto-detect mode tries methods. It starts empty, so auto-detect with no list
    /// set fails on its first attempt.
    /// </summary>
    private string[] authModeList = new string[0];
    private iph80dt listener = null;
    private iph80cd events = null;

    public iph80cb(Object owner, Object settings)
      : base(owner, null, settings)
    {
      if (owner is iph80cd)
      {
        events = (iph80cd)owner;
      }
      
      if (owner is iph80dt)
      {
        listener = (iph80dt)owner;
      }
      
    }

    public iph80h ah()
    {
      return serverPublicKey;
    }

    public bool ag()
    {
      return acceptAnyServerKey;
    }

    public string ab()
    {
      return user;
    }

    public string ak()
    {
      return password;
    }

    public int af()
    {
      return authMode;
    }

    public void a(iph80h key)
    {
      serverPublicKey = key;
    }

    public void b(bool accept)
    {
      acceptAnyServerKey = accept;
    }

    public void o(String value)
    {
      user = value;
    }

    public void m(String value)
    {
      password = value;
    }

    public void f(int mode)
    {
      authMode = mode;
    }

    /// <summary>
    /// Reads return the current value; writes parse setting.c(). "AuthModeList" is split on commas,
    /// and the two accept-any names share one flag.
    /// </summary>
    protected internal override String ci(iph80d6 setting)
    {
      if (setting.a("AuthModeList"))
      {
        if (setting.a())
          return iph80aw.a(authModeList, ",");
        
        authModeList = iph80aw.a(setting.c(), ",", true);
      }
      else
      {
        if (setting.a("AcceptAnyServerCert") || setting.a("SSHAcceptAnyServerHostKey"))
        {
          // Concatenating with the bool yields its text form.
          if (setting.a())
            return iph80cp.d + ag();
          
          b(setting.d());
        }
        else
        {
          if (setting.a("SSHAcceptServerHostKeyFingerPrint"))
          {
            if (setting.a())
              return serverFingerprint;
            
            serverFingerprint = setting.c();
          }
          else
          {
            return base.ci(setting);
          }
        }
      }

      return iph80cp.d;
    }

    /// <summary>
    /// Connecting while connected is an error (104). Disconnecting while already disconnected does
    /// nothing.
    /// </summary>
    public void d(bool connect)
    {
      lock (((iph80cp)this).t)
      {
        String message;
        if (connect)
        {
          if (bj())
          {
            message = "Already connected. If you want to reconnect, close the current connection first.";
            throw new iph80bq(104, message);
          }
          
          aq();
        }
        else
        {
          if (bj())
          {
            ((iph80c6)this).a(false, true);
          }
        }

      }

    }

    /// <summary>
    /// Host and port are set before d(true) reads them, and ao runs even if connecting throws.
    /// </summary>
    public void a(String host, int port)
    {
      lock (((iph80cp)this).t)
      {
        try
        {
          u(host);
          g(port);
          d(true);
        }
        finally
        {
          ao();
        }

      }

    }

    /// <summary>
    /// Authentication runs only after base.aq completes the transport setup, because l sends its
    /// requests over that connection.
    /// </summary>
    protected internal override void aq()
    {
      ad();
      ((iph80c6)this).a(true, true);
      base.aq();
      l("ssh-connection");
    }

    public void aj()
    {
      d(false);
    }

    public void z()
    {
      az();
    }

    /// <summary>
    /// Returns the new channel's number from channel.a() as text.
    /// </summary>
    public String n(String channelType)
    {
      iph80ax channel = base.a(channelType, (object[]) null);
      return "" + channel.a();
    }

    public String a(String remoteHost, int remotePort, String originHost, int originPort)
    {
      iph80ax channel = b(remoteHost, remotePort, originHost, originPort);
      return "" + channel.a();
    }

    public void a(String channelId, String terminalType, int width, int height, bool usePixels, String modes)
    {
      a(v(channelId), terminalType, width, height, usePixels, modes);
    }

    public void a(String channelId, String service, String parameter)
    {
      a(v(channelId), service, parameter);
    }

    /// <summary>
    /// Sets defaults through k(22) and a9(60), the identification string, and a fresh iph80d4 for
    /// base.j.
    /// </summary>
    protected internal override void ai()
    {
      k(22);
      a9(60);
      base.d = "SSH-2.0-IP*Works! SSH Client v8.0";
      base.j = new iph80d4();
    }

    protected internal override String aj(String[] clientList, String[] serverList)
    {
      return iph80d8.a(clientList, serverList);
    }

    /// <summary>
    /// After the base step, sends message 30 carrying base.j.d().f() and logs it as the DH
    /// initialization request.
    /// </summary>
    protected internal override void ak(iph80f packet)
    {
      base.ak(packet);
      a2("Sending Diffie-Hellman key exchange initialization request.");
      packet = base.b((byte)30);
      packet.b(base.j.d().f());
      b(packet, true);
    }

    /// <summary>
    /// Reads the reply fields in order: host key, the value passed to bw, then the signature. The
    /// order matters because each read consumes the next field.
    /// </summary>
    protected internal void a(iph80f packet)
    {
      a2("Verifying server's Diffie-Hellman key exchange response.");
      byte[] hostKey = packet.i();
      base.j.a(hostKey);
      bool[] accept;
      // A null serverHostKey means this is the first exchange, so the key must be approved rather
      // than compared.
      if (serverHostKey == null)
      {
        serverHostKey = new iph80h(10, hostKey, "", "");
        // A one-element array lets the listener in a3 change the decision in place.
        accept = new bool[] { acceptAnyServerKey };
        if (serverPublicKey != null)
        {
          iph80x expectedKey = serverPublicKey.b();
          iph80x actualKey = serverHostKey.b();
          if (expectedKey != null && actualKey != null)
          {
            // When both keys are available, equality replaces the accept-any flag, so a mismatch
            // rejects even with accept-any set.
            accept[0] = expectedKey.Equals(actualKey);
          }
          
        }

        // Builds pairs of hash bytes, taken as characters, joined by colons. For example, a hash
        // holding characters a,b,1,2 gives "ab:12".
        byte[] hash = iph80aw.a(8, iph80aw.a(6, hostKey));
        String fingerprint = "";
        int index;
        for (index = 0; index < hash.Length; )
        {
          fingerprint = fingerprint + (char)hash[index++];
          fingerprint = fingerprint + (char)hash[index++];
          if (index < hash.Length)
          {
            fingerprint = fingerprint + ":";
          }
          
        }
        
        // A matching configured fingerprint can accept a key that the checks above rejected.
        if (serverFingerprint != null && serverFingerprint.Length > 0)
        {
          accept[0] |= iph80aw.b(fingerprint, serverFingerprint);
        }
        
        a3(hostKey, fingerprint, base.e, accept);
        if (!accept[0])
        {
          // Resetting to null makes the next attempt start a fresh first-exchange check.
          serverHostKey = null;
          throw new iph80bq(1030, "Server's host key has been rejected by user.");
        }
        
      }
      else
      {
        // On renegotiation, any change of host key, or missing key data, aborts with 1030.
        a2("Verifying that server's host key matches original.");
        iph80h newKey = new iph80h(10, hostKey, "", "");
        iph80x newKeyData = newKey.b();
        iph80x originalKeyData = serverHostKey.b();
        bool matches = false;
        if (newKeyData != null && originalKeyData != null)
        {
          matches = newKeyData.Equals(originalKeyData);
        }
        
        if (!matches)
        {
          throw new iph80bq(1030, "Server's host key was different during key renegotiation.");
        }
        
        a2("Verified server's host key matched original.");
      }

      base.j.bw(new iph80dy(1, packet.i()));
      byte[] signature = packet.i();
      base.j.e();
      if (!a(serverHostKey, signature))
      {
        throw new iph80bq(1031, "Cannot verify server host key.");
      }
      
      a2("Diffie-Hellman key exchange complete. Calculating key sets.");
      // Unless base.l is set, the client sends its new-keys message right away through al.
      base.j.a(base.o, uh);
      if (!(base.l))
      {
        al();
      }
      
    }

    protected internal override void al()
    {
      a2("Sending new key packet to server. Setting client keys.");
      b(base.b((byte)21), true);
      a(base.o);
    }

    protected internal override void am()
    {
      a2("Received new key packet from server. Setting server keys.");
      b(uh);
    }

    /// <summary>
    /// Sends an initial request with user, service, an empty method name and false, which asks the
    /// server for its accepted methods. It then loops until a reply is 52. Each pass builds one
    /// request with the chosen method. A 51 reply without the e() flag throws. A 51 reply with the
    /// flag continues with the refreshed method list.
    /// </summary>
    protected internal void l(String service)
    {
      q("ssh-userauth");
      a2("Authenticating user for service \"" + service + "\".");
      /* USERAUTH_REQUEST */
      iph80f request = base.b((byte)50);
      request.a(user);
      request.a(service);
      request.a("");
      request.a(false);
      iph80f response;
      // Ask the server for the authentication methods it accepts.
      response = a(request, new byte[]{(byte)52, (byte)51}); // USERAUTH_SUCCESS, USERAUTH_FAILURE
      String[] methods = iph80aw.c(response.d(), ",");
      int mode = authMode;
      int modeIndex = 0;
      // If the first reply is already 52, no credentials are sent.
      while (iph80d8.a(response) != 52)
      {
        /* Determine authentication method. */
        request = base.b((byte)50);
        request.a(user);
        request.a(service);
        // Each pass takes the next list entry. An entry the server does not accept throws at once
        // instead of being skipped, and running past the list end also throws.
        if (authMode == 1) // Auto-Detect.
        {
          if (modeIndex >= authModeList.Length)
          {
            String message = "The SSH server requires one of the following modes for further authentication: " + iph80aw.a(methods, 
              ",");
            throw new iph80bq(1032, message);
          }
          
          String candidate = authModeList[modeIndex++];
          if (iph80aw.a((object[])methods, (object)candidate))
          {
            if (candidate.Equals("publickey"))
            {
              mode = 3;
            }
            else
            {
              if (candidate.Equals("password"))
              {
                mode = 2;
              }
              else
              {
                String message = "Authentication mode \"" + candidate + "\" is not supported by this implementation.";
                throw new iph80bq(1032, message);
              }
            }
          }
          else
          {
            String message = "The current authentication mode \"" + candidate + "\" is not allowed by the SSH server. " + 
              "Please use one of the following modes: " + iph80aw.a(methods, ",") + ".";
            throw new iph80bq(1032, message);
          }
        }
        
        /* Pass credentials. */
        String methodName = "Anonymous";
        String available = iph80aw.a(",", methods);
        // Public key is used only when chosen, offered by the server, and a2() is non-zero.
        // Otherwise the code falls to the password check, which throws if the mode or the offer
        // does not fit.
        if (mode == 3 && iph80aw.a((object[])methods, (object)"publickey") && a2() != 0)
        {
          /* Public key */
          methodName = "Public key";
          byte[] publicKey = ap();
          String algorithm = iph80cp.d;
          if (@as().w() == 1)
            algorithm = iph80bz.m;
          else
            algorithm = iph80bz.n;
          request.a("publickey");
          request.a(false);
          request.a(algorithm);
          request.b(publicKey);
          // The first publickey request carries false and no signature. Only a 60 reply leads to
          // the signed request.
          response = a(request, new byte[]{(byte)60, (byte)51}); // PK_OK, USERAUTH_FAILURE
          if (iph80d8.a(response) == 60)
          {
            request = base.b((byte)50);
            request.a(user);
            request.a(service);
            request.a("publickey");
            request.a(true);
            request.a(algorithm);
            request.b(publicKey);
            // The signed data is base.j.c() followed by request.h(5). The request is then sent
            // together with that data through b.
            iph80f signed = new iph80f();
            signed.b(base.j.c());
            signed.a(request.h(5));
            b(request, signed.l());
            response = a(request, new byte[]{(byte)52, (byte)51}); // USERAUTH_SUCCESS, USERAUTH_FAILURE
          }
          
        }
        else
        {
          if (mode == 2 && iph80aw.a((object[])methods, (object)"password"))
          {
            /* Password mode. */
            methodName = "Password";
            request.a("password");
            request.a(false);
            request.a(password);
            response = a(request, new byte[]{(byte)52, (byte)51}); // USERAUTH_SUCCESS, USERAUTH_FAILURE
          }
          else
          {
            String message = "Cannot authenticate with provided credentials. The following authentication methods are available for " + 
              "this user: " + available + ".";
            throw new iph80bq(1032, message);
          }
        }

        // available was built before this refresh, so error text lists the methods offered before
        // this attempt.
        if (iph80d8.a(response) == 51)
        {
          methods = iph80aw.c(response.d(), ",");
          // When e() is true, the code logs success and loops for another method. Outside
          // auto-detect, mode is unchanged, so the same method is tried again.
          if (!response.e())
          {
            String message = methodName + " authentication failed. The following authentication methods are available for this user: " + 
              available + ".";
            throw new iph80bq(1032, message);
          }
          
        }
        
        a2(methodName + " authentication succeeded.");
      }
      
      a2("Successfully authenticated user for service \"" + service + "\".");
    }

    /// <summary>
    /// Throws 1033 on a 100 reply.
    /// </summary>
    protected internal void a(iph80ax channel, String terminalType, int width, int height, bool usePixels, String modes)
    {
      int channelId = channel.a();
      a2("Attempting to open " + terminalType + " terminal for channel [" + channelId + "].");
      /* CHANNEL_REQUEST: sent whenever a party attempts a channel specific operation.
       * boolean want_reply: indicates if a reply to this request should be sent or not.
       */
      iph80f request = base.b((byte)98);
      request.d(channel.d());
      request.a("pty-req");
      request.a(true);
      request.a(terminalType);
      // Character and pixel sizes go in separate fields, with the unused pair zero. For example,
      // 80x24 with usePixels false sends 80, 24, 0, 0, and with true sends 0, 0, 80, 24.
      request.d(usePixels ? 0 : width);
      request.d(usePixels ? 0 : height);
      request.d(usePixels ? width : 0);
      request.d(usePixels ? height : 0);
      request.a(modes);
      iph80f response;
      response = a(request, new byte[]{(byte)99, (byte)100}); // CHANNEL_SUCCESS or CHANNEL_FAILURE
      if (iph80d8.a(response) == 100)
      {
        String message = "Could not open " + terminalType + " terminal for channel [" + channelId + "].";
        throw new iph80bq(1033, message);
      }
      
      a2("Successfully opened " + terminalType + " terminal for channel [" + channelId + "].");
    }

    protected internal void a(iph80ax channel, String service, String parameter)
    {
      int channelId = channel.a();
      a2("Attempting to start service \"" + service + "\" on channel [" + channelId + "].");
      /* CHANNEL_REQUEST */
      iph80f request = base.b((byte)98);
      request.d(channel.d());
      request.a(service);
      request.a(true); // want reply
      // The parameter is appended only when it is non-empty, so a request without an argument
      // carries just the name and the reply flag.
      if (parameter != null && parameter.Length > 0)
      {
        request.a(parameter);
      }
      
      iph80f response;
      response = a(request, new byte[]{(byte)99, (byte)100}); // CHANNEL_SUCCESS or CHANNEL_FAILURE.
      if (iph80d8.a(response) == 100)
      {
        String message = "Channel request failed: ";
        // The error names the subsystem only when the service compares equal to "subsystem" and a
        // parameter was given.
        if (iph80aw.b(service, "subsystem") && parameter != null && parameter.Length > 0)
        {
          message = message + "could not start subsystem \"" + parameter + "\".";
        }
        else
        {
          message = message + "could not start service \"" + service + "\".";
        }

        throw new iph80bq(1033, message);
      }
      
      a2("Successfully started service \"" + service + "\" on channel [" + channelId + "].");
    }

    /// <summary>
    /// Returns true when message 31 is handled here; every other message goes to base.an.
    /// </summary>
    protected internal override bool an(iph80f packet)
    {
      switch (iph80d8.a(packet))
      {
        case 31:
          // SSH_MSG_KEXDH_REPLY.
          if (!(base.k == 1))
          {
            String message = "Received unexpected message SSH_MSG_KEXDH_REPLY from server.";
            throw new iph80bq(13003, message);
          }
          
          this.a(packet);
          base.k = 2;
          break;

        default:
          return base.an(packet);
      }

      return true;
    }

    public override void bc(int code, String text)
    {
      if (events != null)
      {
        events.g(code, text);
      }
      
    }

    public override void ao(String name, int code, String description, String extra)
    {
      if (events != null)
      {
        events.b(name, code, description);
      }
      
    }

    public override void be(int code, String text)
    {
      if (events != null)
      {
        events.h(code, text);
      }
      
    }

    public override void bf(int code, String text)
    {
      if (events != null)
      {
        events.i(code, text);
      }
      
    }

    protected internal override void a5(iph80ax channel)
    {
    }

    protected internal override void a4(iph80ax channel, iph80f data)
    {
      if (events != null)
      {
        events.a(channel.h(), data.i());
      }
      
    }

    protected internal override void ap(iph80ax channel, String requestType, bool wantReply, iph80f data)
    {
      if (events != null)
      {
        events.a(channel.h(), requestType, wantReply, data.f());
      }
      
    }

    /// <summary>
    /// Without a listener, accept keeps the value computed in a(packet).
    /// </summary>
    protected internal virtual void a3(byte[] hostKey, String fingerprint, String host, bool[] accept)
    {
      if (listener != null)
      {
        listener.a(hostKey, fingerprint, host, accept);
      }
      
    }

    protected internal override void a2(String message)
    {
      if (listener != null)
      {
        listener.a(message);
      }
      
    }

    private static byte[] defaultBytes = new byte[] {42};
  }
}
