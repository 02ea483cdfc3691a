using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using System.Runtime.ConstrainedExecution;

internal partial class Module1 {

	[FixedAddressValueType]
	internal static int exitCallbackCalled;
	[FixedAddressValueType]
	internal static e.Progress.State vtableInitState;
	[FixedAddressValueType]
	internal static bool startupFlag;
	[FixedAddressValueType]
	internal static e.Progress.State processInitState;
	[FixedAddressValueType]
	internal static int initialized;
	[FixedAddressValueType]
	internal static e.Progress.State nativeInitState;
	[FixedAddressValueType]
	internal static e.Progress.State domainInitState;
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;
	[FixedAddressValueType]
	internal static unsafe void* lockHandle;
	[FixedAddressValueType]
	internal static int lockCount;

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void * _getFiberPtrId();

	/* Runtime check failure reporting. */

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void _amsg_exit(int p0);

	/* Security. */

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void __security_init_cookie();

	/* Win32 SDK types and declarations. */

	[DllImport("kernel32", CallingConvention = CallingConvention.StdCall, EntryPoint = "Sleep", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void Sleep(uint p0);
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsDllMainReasonSet() { return __native_dllmain_reason != uint.MaxValue; }
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsProcessAttach() { return __native_dllmain_reason == 1u; }
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsProcessDetach() { return __native_dllmain_reason == 0u; }

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void ThrowModuleLoadException(string p0, System.Exception __unnamed001);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void ThrowModuleLoadException(string p0);
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsVcclritReasonSet() { return __native_vcclrit_reason != uint.MaxValue; }
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsSafeForManagedCode() {
		if (!IsDllMainReasonSet()) return true;
		if (IsVcclritReasonSet()) return true;
		return !IsProcessAttach() && !IsProcessDetach();
	}

	internal static unsafe int KeepAliveCallback(void * cookie) {
		System.GC.KeepAlive(System.Int32.MaxValue);
		return 0;
	}
	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void RaiseStartupFailure();
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeedsStaticInitialization() { return (hc() && !cf) || (hd() && !ch && __native_startup_state == default(__enative_startup_state)); }
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool GetStaticInitFlag() { return cg; }


	/* General helpers. */
	internal static void ResetInitialized() {
		initialized = 0;
	}

	internal static void ResetExitCalled() {
		exitCallbackCalled = 0;
	}

	internal static void ResetStartupFlag() {
		startupFlag = false;
	}

	internal static void ResetNativeInitState() {
		nativeInitState = default(e.Progress.State);
	}

	internal static void ResetProcessInitState() {
		processInitState = default(e.Progress.State);
	}

	internal static void ResetDomainInitState() {
		domainInitState = default(e.Progress.State);
	}

	internal static void ResetVtableInitState() {
		vtableInitState = default(e.Progress.State);
	}

	internal unsafe static void InitializeDefaultAppDomain(e.LanguageSupport* a) {
		SetHandleTarget((k*)a, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		hg();
	}

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void ReportCleanupException(System.Exception __unnamed000, System.Exception __unnamed001);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void RegisterModuleUninitializer(System.EventHandler __unnamed000);
	
	[DebuggerStepThrough]
	internal unsafe static void RegisterUnloadEvents(e.LanguageSupport* a) {
		SetHandleTarget((k*)a, "The C++ module failed to load during registration for the unload events.\n");

		RegisterModuleUninitializer(new System.EventHandler(DomainUnload));
	}

	/* Exit-handling. */

	internal static void RunAppExitCallback() {
		_app_exit_callback();
	}

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void _cexit();
	internal unsafe static int ExitProcessCleanup(void * cookie) {
		_exit_callback();

		cf = false;

		if (cq) { _cexit(); __native_startup_state = default(__enative_startup_state); cq = false; }

		ch = false;

		return 0;
	}

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void * _encode_pointer(void * p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void * _decode_pointer(void * p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void * _encoded_null();
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	internal static void DomainUnload(System.Object source, System.EventArgs arguments) {
		if (initialized != 0) {
			if (System.Threading.Interlocked.Exchange(ref exitCallbackCalled, 1) == 0) {
				bool b = System.Threading.Interlocked.Decrement(ref ci) == 0;

				_app_exit_callback();
				if (b) hx();
			}
		}
	}

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void Cleanup(e.LanguageSupport* a, System.Exception innerException) {
		try {
			bool b = System.Threading.Interlocked.Decrement(ref ci) == 0;

			RunAppExitCallback();
			if (b) hx();
		} catch (System.Exception e) {
			ReportCleanupException(innerException, e);
		}
	}

	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void Initialize(e.LanguageSupport* a) {
		bool incremented = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try {
			SetHandleTarget((k*)a, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			try {
			} finally {
				System.Threading.Interlocked.Increment(ref ci);
				incremented = true;
			}
			hu(a);
		} catch (System.Exception e) {
			if (incremented) Cleanup(a, e);
			ThrowModuleLoadException(GetHandleTarget((k*)a), e);
		}
	}

	internal unsafe static e.LanguageSupport* ConstructLanguageSupport(e.LanguageSupport* a) {
		AllocateHandle((k*)a);
		return a;
	}

	internal unsafe static void DestroyLanguageSupport(e.LanguageSupport* a) {
		FreeHandle((k*)a);
	}

	[DebuggerStepThrough]
	internal unsafe static k* AllocateHandle(k* a) {
		IntPtr handle = (IntPtr)GCHandle.Alloc(null);
		*(IntPtr*)a = handle;
		return a;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeHandle(k* a) {
		GCHandle handle = (GCHandle)(*(IntPtr*)a);
		handle.Free();
		*(IntPtr*)a = IntPtr.Zero;
	}

	[DebuggerStepThrough]
	internal unsafe static k* SetHandleTarget(k* a, string t) {
		GCHandle handle = (GCHandle)(*(IntPtr*)a);
		handle.Target = t;
		return a;
	}

	internal unsafe static string GetHandleTarget(k* a) {
		GCHandle handle = (GCHandle)(*(IntPtr*)a);
		return (string)handle.Target;
	}

	[DebuggerStepThrough]
	internal unsafe static System.ValueType GetLockHandle() {
		if (lockHandle != null) {
			return GCHandle.FromIntPtr(new IntPtr(lockHandle));
		}
		return null;
	}

	[DebuggerStepThrough]
	internal unsafe static void SetLockObject(object value) {
		lockHandle = null;
		ik(value);
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsLockInitialized() {
		return il() != null;
	}

	[DebuggerStepThrough]
	internal unsafe static void AddLockReference() {
		if (!IsLockInitialized()) {
			object lockObject = new object();
			lockHandle = null;
			ik(lockObject);
			lockCount = 0;
		}
		lockCount = lockCount + 1;
	}

	[DebuggerStepThrough]
	internal static void RemoveLockReference() {
		lockCount = lockCount - 1;
		if (lockCount == 0) {
			im();
		}
	}

	[DebuggerStepThrough]
	internal static void EnterLock() {
		System.Threading.Monitor.Enter(il());
	}

	[DebuggerStepThrough]
	internal static void ExitLock() {
		System.Threading.Monitor.Exit(il());
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterLock() {
		bool entered = false;
		if (IsLockInitialized()) {
			System.Threading.Monitor.Enter(il());
			entered = true;
		}
		return entered;
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitLock() {
		bool exited = false;
		if (IsLockInitialized()) {
			System.Threading.Monitor.Exit(il());
			exited = true;
		}
		return exited;
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AddLockReferenceAndCheck() {
		AddLockReference();
		return IsLockInitialized();
	}

	[DebuggerStepThrough]
	internal static void ReleaseLockReference() {
		lockCount = lockCount - 1;
		if (lockCount == 0) {
			im();
		}
	}

	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m() {
		int result = 0;
		if (AddLockReferenceAndCheck()) {
			IntPtr table = Marshal.AllocHGlobal(128);
			cv = (delegate*<void>*)_encode_pointer(table.ToPointer());
			cw = cv;
			cu = 32u;
			result = 1;
		}
		return result;
	}

	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain() {
		if (AddLockReferenceAndCheck()) {
			IntPtr table = Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(table.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		return 1;
	}

	[DebuggerStepThrough]
	internal static System.ModuleHandle GetThisModuleHandle() {
		return typeof(e.ThisModule).Module.ModuleHandle;
	}

	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken) {
		System.ModuleHandle moduleHandle = GetThisModuleHandle();
		System.RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
		return (delegate*<void*>)methodHandle.GetFunctionPointer().ToPointer();
	}

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "wglGetCurrentDC", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe HDC__ * wglGetCurrentDC();

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glEnable", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glEnable(uint p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glGetString", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe byte * glGetString(uint p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe sbyte * FindCharacter(sbyte * p0, int p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe sbyte* FindSubstring(sbyte* p0, sbyte * p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int strcmp(sbyte * p0, sbyte * p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe uint strlen(sbyte * p0);

	[DllImport("gdi32", CallingConvention = CallingConvention.StdCall, EntryPoint = "CreateDIBSection", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe HBITMAP__ * CreateDIBSection(HDC__ * p0, tagBITMAPINFO* p1, uint p2, void** p3, void * p4, uint p5);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "SetBitmapBits", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int SetBitmapBits(HBITMAP__ * p0, uint p1, void * p2);
	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void * @new(uint p0);
	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void delete(void * p0);
	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glCullFace", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glCullFace(uint p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glDepthMask", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glDepthMask(byte p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glBlendFunc", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glBlendFunc(uint p0, uint p1);

	[DllImport("glu32", CallingConvention = CallingConvention.StdCall, EntryPoint = "gluBuild2DMipmaps", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int gluBuild2DMipmaps(uint p0, int p1, int p2, int p3, uint p4, uint p5, void * p6);
	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glIsEnabled", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static byte glIsEnabled(uint p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glColor3ub", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glColor3ub(byte p0, byte p1, byte p2);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glDrawArrays", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glDrawArrays(uint p0, int p1, int p2);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glShadeModel", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glShadeModel(uint p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glPolygonMode", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glPolygonMode(uint p0, uint p1);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glDisableClientState", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glDisableClientState(uint p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glTexCoordPointer", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void glTexCoordPointer(int p0, uint p1, int p2, void * p3);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glNormalPointer", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void glNormalPointer(uint p0, int p1, void * p2);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glVertexPointer", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void glVertexPointer(int p0, uint p1, int p2, void * p3);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glEnableClientState", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glEnableClientState(uint p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glPopMatrix", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glPopMatrix();

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glPushMatrix", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glPushMatrix();

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glVertex3f", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glVertex3f(float p0, float p1, float p2);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glMultMatrixf", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void glMultMatrixf(float* p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glRotatef", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glRotatef(float p0, float p1, float p2, float p3);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glTranslatef", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glTranslatef(float p0, float p1, float p2);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void * memcpy(void* p0, void * p1, uint p2);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glTexCoord2f", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glTexCoord2f(float p0, float p1);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glNormal3fv", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void glNormal3fv(float * p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "gluQuadricDrawStyle", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void gluQuadricDrawStyle(GLUquadric* p0, uint p1);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "gluNewQuadric", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe GLUquadric* gluNewQuadric();

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glVertex3fv", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void glVertex3fv(float * p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glBindTexture", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glBindTexture(uint p0, uint p1);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glGenTextures", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void glGenTextures(int p0, uint * p1);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glLineWidth", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glLineWidth(float p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glDeleteTextures", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void glDeleteTextures(int p0, uint * p1);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glIsTexture", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static byte glIsTexture(uint p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glColor4f", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glColor4f(float p0, float p1, float p2, float p3);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glEnd", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glEnd();

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glVertex3d", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glVertex3d(double x, double y, double z);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glBegin", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glBegin(uint p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glPointSize", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glPointSize(float p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glTexParameteri", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glTexParameteri(uint p0, uint p1, int p2);

	[DllImport("kernel32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glDisable", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glDisable(uint p0);

	[DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "glColor3f", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glColor3f(float p0, float p1, float p2);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int __CxxExceptionFilter(void * p0, void * p1, int p2, void * p3);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int __CxxRegisterExceptionObject(void * p0, void * p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int __CxxDetectRethrow(void * p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static int __CxxQueryExceptionSize();

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void __CxxUnregisterExceptionObject(void * p0, int p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static double sqrt(double p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static double sin(double p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static double cos(double p0);

	internal static float asinf(float _X) {
		return (float) asin((double) _X);
	}

	internal static float cosf(float _X) {
		return (float) cos((double) _X);
	}

	internal static float sinf(float _X) {
		return (float) sin((double) _X);
	}

	internal static float sqrtf(float _X) {
		return (float) sqrt((double) _X);
	}

	[DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static double asin(double p0);

	internal static float asin(float _X) {
		return asinf(_X);
	}

	internal static float cos(float _X) {
		return cosf(_X);
	}

	internal static float sin(float _X) {
		return sinf(_X);
	}

	internal static float sqrt(float _X) {
		return sqrtf(_X);
	}

	/* CQuaternion */
	internal unsafe static CQuaternion *CQuaternionConstruct(CQuaternion *a, float xAxis, float yAxis, float zAxis, float wAxis) {
		a->x = xAxis;
		a->y = yAxis;
		a->z = zAxis;
		a->w = wAxis;

		return a;
	}

	internal unsafe static void CQuaternionFromAxisAngle(CQuaternion *a, CVector4 *b, float phi) {
		float temp1 = 0;

		phi *= 0.5f;
		temp1 = sin(phi);

		CVector4Normalize(b);

		a->x = b->x;
		a->y = b->y;
		a->z = b->z;

		a->x *= temp1;
		a->y *= temp1;
		a->z *= temp1;
		a->w = cos(phi);
	}


	/* CTrackBall */

	internal unsafe static CTrackball *CTrackballConstruct(CTrackball *a) {
		a->size = 0;

		return a;
	}

	internal unsafe static void CTrackballDestroy(CTrackball *a) {
	}

	internal unsafe static float CTrackballProjectToSphere(CTrackball *a, float radius, float x, float y) {
		float dist = 0;
		float z = 0;

		dist = sqrt(x * x + y * y);

		if (dist < radius * 0.7071067690849304f) {
			z = sqrt(radius * radius - dist * dist);
		} else {
			radius /= 1.4142135381698608f;
			z = radius * radius / dist;
		}

		return z;
	}

	/* CVector4 */

	internal unsafe static CVector4 *CVector4Construct(CVector4 *a) {
		a->z = 0;
		a->y = 0;
		a->x = 0;

		return a;
	}

	internal unsafe static CVector4 *CVector4Construct(CVector4 *a, float X, float Y, float Z) {
		a->x = X;
		a->y = Y;
		a->z = Z;

		return a;
	}


	internal unsafe static CVector4 *CVector4Construct(CVector4 *a, float X, float Y, float Z, float W) {
		a->x = X;
		a->y = Y;
		a->z = Z;
		a->w = W;

		return a;
	}

	[SpecialName]
	internal unsafe static CVector4 *CVector4Construct(CVector4 *a, CVector4 *v) {
		a->x = v->x;
		a->y = v->y;
		a->z = v->z;
		a->w = v->w;

		return a;
	}

	internal unsafe static void CVector4Assign(CVector4 *a, CVector4 *v) {
		a->x = v->x;
		a->y = v->y;
		a->z = v->z;
		a->w = v->w;
	}

	internal unsafe static CVector4 *CVector4Subtract(CVector4 *a, CVector4 *b, CVector4 *v) {
		CVector4Construct(b, a->x - v->x, a->y - v->y, a->z - v->z);

		return b;
	}

	internal unsafe static CVector4 *CVector4Add(CVector4 *a, CVector4 *b, CVector4 *v) {
		CVector4Construct(b, a->x + v->x, a->y + v->y, a->z + v->z);

		return b;
	}

	internal unsafe static CVector4 *CVector4Multiply(CVector4 *a, CVector4 *b, CVector4 *v) {
		CVector4Construct(b, a->x * v->x, a->y * v->y, a->z * v->z);

		return b;
	}

	internal unsafe static CVector4 *CVector4Divide(CVector4 *a, CVector4 *b, CVector4 *v) {
		CVector4Construct(b, a->x / v->x, a->y / v->y, a->z / v->z);

		return b;
	}

	internal unsafe static CVector4 *CVector4Add(CVector4 *a, CVector4 *b, float f) {
		CVector4Construct(b, a->x + f, a->y + f, a->z + f);

		return b;
	}

	internal unsafe static CVector4 *CVector4Subtract(CVector4 *a, CVector4 *b, float f) {
		CVector4Construct(b, a->x - f, a->y - f, a->z - f);

		return b;
	}

	internal unsafe static CVector4 *CVector4Multiply(CVector4 *a, CVector4 *b, float f) {
		CVector4Construct(b, a->x * f, a->y * f, a->z * f);

		return b;
	}

	internal unsafe static CVector4 *CVector4Divide(CVector4 *a, CVector4 *b, float f) {
		f = 1.0f / f;
		CVector4Construct(b, a->x * f, a->y * f, a->z * f);

		return b;
	}

	internal unsafe static void CVector4AddAssign(CVector4 *a, CVector4 *v) {
		a->x += v->x;
		a->y += v->y;
		a->z += v->z;
	}

	internal unsafe static void CVector4SubtractAssign(CVector4 *a, CVector4 *v) {
		a->x -= v->x;
		a->y -= v->y;
		a->z -= v->z;
	}

	internal unsafe static void CVector4MultiplyAssign(CVector4 *a, CVector4 *v) {
		a->x *= v->x;
		a->y *= v->y;
		a->z *= v->z;
	}

	internal unsafe static void CVector4DivideAssign(CVector4 *a, CVector4 *v) {
		a->x /= v->x;
		a->y /= v->y;
		a->z /= v->z;
	}

	internal unsafe static void CVector4AddAssign(CVector4 *a, float f) {
		a->x += f;
		a->y += f;
		a->z += f;
	}

	internal unsafe static void CVector4SubtractAssign(CVector4 *a, float f) {
		a->x -= f;
		a->y -= f;
		a->z -= f;
	}

	internal unsafe static void CVector4MultiplyAssign(CVector4 *a, float f) {
		a->x *= f;
		a->y *= f;
		a->z *= f;
	}

	internal unsafe static void CVector4DivideAssign(CVector4 *a, float f) {
		f = 1.0f / f;
		a->x *= f;
		a->y *= f;
		a->z *= f;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CVector4Equals(CVector4 *a, CVector4 *v) {
		return a->x == v->x && a->y == v->y && a->z == v->z;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CVector4NotEquals(CVector4 *a, CVector4 *v) {
		return a->x != v->x || a->y != v->y || a->z != v->z;
	}

	internal unsafe static void CVector4Cross(CVector4 *a, CVector4 *v1, CVector4 *v2) {
		a->x = v1->y * v2->z - v1->z * v2->y;
		a->y = v1->z * v2->x - v1->x * v2->z;
		a->z = v1->x * v2->y - v1->y * v2->x;
	}

	internal unsafe static void CVector4Cross4(CVector4 *a, CVector4 *v1, CVector4 *v2, CVector4 *v3) {
		a->x = v1->y * v2->z * v3->w + v1->z * v2->w * v3->y + v1->w * v2->y * v3->z - v1->y * v2->w * v3->z - v1->z * v2->y * v3->w - v1->w * v2->z * v3->y;
		a->y = v1->x * v2->w * v3->z + v1->z * v2->x * v3->w + v1->w * v2->z * v3->x - v1->x * v2->z * v3->w - v1->z * v2->w * v3->x - v1->w * v2->x * v3->z;
		a->z = v1->x * v2->y * v3->w + v1->y * v2->w * v3->x + v1->w * v2->x * v3->y - v1->x * v2->w * v3->y - v1->y * v2->x * v3->w - v1->w * v2->y * v3->x;
		a->w = v1->x * v2->z * v3->y + v1->y * v2->x * v3->z + v1->z * v2->y * v3->x - v1->x * v2->y * v3->z - v1->y * v2->z * v3->x - v1->z * v2->x * v3->y;
	}

	internal unsafe static float CVector4Dot3(CVector4 *a, CVector4 *v1) {
		return a->x * v1->x + a->y * v1->y + a->z * v1->z;
	}

	internal unsafe static float CVector4Dot4(CVector4 *a, CVector4 *v1) {
		return a->x * v1->x + a->y * v1->y + a->z * v1->z + a->w * v1->w;
	}

	internal unsafe static float CVector4Magnitude(CVector4 *a) {
		return sqrt(a->x * a->x + a->y * a->y + a->z * a->z);
	}

	internal unsafe static void CVector4Normalize(CVector4 *a) {
		float m = CVector4Magnitude(a);

		if (m == 0) m = 1.0f;

		a->x /= m;
		a->y /= m;
		a->z /= m;
		a->w /= m;
	}

	internal unsafe static CVector4 *CVector4RotateX(CVector4 *a, CVector4 *b, double angle) {
		float temp2 = (float) sin(3.141592654 * angle / 180.0);
		float temp3 = (float) cos(3.141592654 * angle / 180.0);

		CVector4Construct(b, a->x, (float) (a->y * temp3 - a->z * temp2), (float) (a->y * temp2 + a->z * temp3), a->w);

		return b;
	}

	internal unsafe static CVector4 *CVector4RotateY(CVector4 *a, CVector4 *b, double angle) {
		float temp2 = (float) sin(3.141592654 * angle / 180.0);
		float temp3 = (float) cos(3.141592654 * angle / 180.0);

		CVector4Construct(b, (float) (a->x * temp3 + a->z * temp2), a->y, (float) (-a->x * temp2 + a->z * temp3), a->w);

		return b;
	}

	internal unsafe static CVector4 *CVector4RotateZ(CVector4 *a, CVector4 *b, double angle) {
		float temp2 = (float) sin(3.141592654 * angle / 180.0);
		float temp3 = (float) cos(3.141592654 * angle / 180.0);

		CVector4Construct(b, (float) (a->x * temp3 - a->y * temp2), (float) (a->x * temp2 + a->y * temp3), a->z, a->w);

		return b;
	}

	internal unsafe static sbyte * strchr(sbyte * _Str, int _Ch) {
		return FindCharacter(_Str, _Ch);
	}

	internal unsafe static sbyte * strstr(sbyte * _Str, sbyte * _SubStr) {
		return FindSubstring(_Str, _SubStr);
	}

	/* CQuaternion */

	internal unsafe static CQuaternion *CQuaternionConstruct(CQuaternion *a) {
		a->z = 0;
		a->y = 0;
		a->x = 0;

		a->w = 1;

		return a;
	}

	internal unsafe static void CQuaternionAssign(CQuaternion *a, CQuaternion *q) {
		a->w = q->w;
		a->x = q->x;
		a->y = q->y;
		a->z = q->z;
	}
	
};
