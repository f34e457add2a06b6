/*
 * Declares internal structs made only of integers, native-sized values and raw pointers, usable
 * from unsafe code, plus internal interfaces whose methods take strings, byte arrays and flags or
 * return iph80dy; iph80e and iph80s build on other interfaces.
 */
using System;
using System.Runtime.InteropServices;

namespace nsoftware.core {
    /// <summary>
    /// Holds only unmanaged fields, so it can be addressed through pointers; _size sits beside
    /// _items, and _first and _last point to iph80dj values.
    /// </summary>
    internal struct iph80dm {
        internal int _size;
        internal unsafe iph80bg* _items;
        internal iph80v _range;
        internal nint _handle;
        internal unsafe iph80dj* _first;
        internal unsafe iph80dj* _last;
        internal unsafe char* _name;
    }

    internal struct iph80v {
        internal int _first;
        internal int _second;
    }

    internal struct iph80eb {
        internal int _size;
        internal iph80c5 _value;
    }

    /// <summary>
    /// Sequential layout keeps declaration order, and Size=512 fixes the struct at 512 bytes, well
    /// above what its seven fields need.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size=512)]
    internal struct iph80r {
        internal unsafe char* _a;
        internal unsafe char* _m;
        internal uint _iD;
        internal uint _iK;
        internal uint _index;
        internal unsafe void* _p;
        internal uint _size;
    };

    internal struct iph80g {
        internal int _size;
        internal nint _v;
    }
    internal interface iph80dz {
        void a(string A_0, int A_1, string A_2);
        void a(int A_0, string A_1);
        void b(int A_0, string A_1);
        void c(int A_0, string A_1);
        void a(byte[] A_0, bool A_1);
        void a();
    }
    internal interface iph80dt {
        void a(string A_0);
        void a(byte[] A_0, string A_1, string A_2, bool[] A_3);
    }
    internal interface iph80du {
        string[] a();
        bool b();
    }
    internal interface iph80j {
        iph80dy b();
        iph80dy c();
        iph80dy d();
    }
    internal interface iph80n {
        iph80dy bn();
    }
    /// <summary>
    /// Implementers of iph80e must also supply bn from iph80n and every iph80x member.
    /// </summary>
    internal interface iph80e : iph80x, iph80n {
        iph80dy bm();
    }
    internal interface iph80s : iph80av {
        iph80dy au();
        iph80dy av();
        iph80dy aw();
        iph80dy ax();
        iph80dy ay();
        iph80dy az();
    }
}
