/*
 * Connects managed code to native C++ runtime routines, FLAC decoding and wave-file output. It
 * declares entry points for strings, streams, allocators, exceptions, Win32 file I/O and the
 * decoder, then adds small helpers that read and write native objects at fixed byte offsets in a
 * 32-bit layout. Vector helpers treat a native object as holding begin, end and capacity pointers
 * at offsets 4, 8 and 12, and build two-word iterators made of a container word and a pointer
 * word. GCHandle slots stored as 32-bit ints carry progress delegates and error-message strings
 * through native memory. Module startup and shutdown share the counter ld: InitializeModule
 * increments it, and OnDomainUnload and ReleaseOnFailure decrement it and run exit callbacks.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

unsafe partial class Module1
{
	/// <summary>
	/// OnDomainUnload switches this from 0 to 1 with Interlocked.Exchange, so only the first caller
	/// runs its exit path. ResetExitInProgress sets it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int exitInProgress;

	/// <summary>
	/// In this document the State fields are only ever written by the Reset methods, which set them
	/// to Uninitialized.
	/// </summary>
	[FixedAddressValueType]
	internal static c.Progress.State moduleState;

	/// <summary>
	/// ResetStartedFlag clears this to false.
	/// </summary>
	[FixedAddressValueType]
	internal static bool isStarted;

	[FixedAddressValueType]
	internal static c.Progress.State loadState;

	/// <summary>
	/// OnDomainUnload does nothing while this is 0, whatever value exitInProgress holds.
	/// </summary>
	[FixedAddressValueType]
	internal static int exitHookRegistered;

	[FixedAddressValueType]
	internal static c.Progress.State startupState;

	[FixedAddressValueType]
	internal static c.Progress.State domainState;

	/// <summary>
	/// _initatexit_app_domain sets this to 32, the number of 4-byte slots in its 128-byte block.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	[FixedAddressValueType]
	internal static c.ThreadLocalData threadData;

	/// <summary>
	/// _initatexit_app_domain stores an encoded pointer here, and the end pointer starts equal to
	/// it, so a new list holds no entries.
	/// </summary>
	[FixedAddressValueType]
	internal static delegate*<void>* __onexitbegin_app_domain;

	[FixedAddressValueType]
	internal static delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Cdecl means the caller cleans the stack, and the text is passed as a raw byte pointer with
	/// no marshalling.
	/// </summary>
	[DllImport("serving", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe uint StrLength(sbyte* text);

	[DllImport("testing", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe bool IteratorsEqual(int* left, int* right);

	/// <summary>
	/// With ThisCall the first pointer is passed as the native object instance, so it must point to
	/// a live object of the expected layout. The bool result is read as a single byte.
	/// </summary>
	[DllImport("trouble", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool IosGood(std.ios_base* stream);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("id", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	public static extern unsafe int IosRdstate(std.ios_base* stream);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("event", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	public static extern unsafe int IosExceptions(std.ios_base* stream);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("emf", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	public static extern unsafe int SetIosExceptions(std.ios_base* stream, int mask);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("process", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe void DestroyLocale(std.ak* locale);

	/// <summary>
	/// The std.FixedRecord string routines from here through StringSize each take the string object
	/// as their this-call instance and return pointers into native memory.
	/// </summary>
	[DllImport("increment", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe std.FixedRecord* StringConstruct(std.FixedRecord* text);

	[DllImport("getcurrent", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe std.FixedRecord* StringAssign(std.FixedRecord* text, sbyte* value);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("error", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.FixedRecord* StringAppend(std.FixedRecord* text, std.FixedRecord* other);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("signo", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void StringDestroy(std.FixedRecord* text);

	[DllImport("pos", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe std.FixedRecord* StringConcat(std.FixedRecord* text, std.FixedRecord* other);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("c_str", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte* StringCStr(std.FixedRecord* text);

	[DllImport("length", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe uint StringSize(std.FixedRecord* text);

	/// <summary>
	/// reraise is marshalled as one byte rather than a 4-byte Win32 BOOL.
	/// </summary>
	[DllImport("init", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe void SetStreamState(std.aw* stream, int state, [MarshalAs(UnmanagedType.U1)] bool reraise);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("_lock", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	public static extern unsafe std.am* GetStreamLocale(std.aw* stream);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("bind", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe std.ay* SentryConstruct(std.ay* stream);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("_Tidy", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	public static extern unsafe std.ak* LocaleSeek(std.ak* locale, int offset, int origin);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("allocator", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe std.FixedRecord* LocaleName(std.ak* locale, std.FixedRecord* name);

	/// <summary>
	/// The allocator routines treat the start of the vector-like object as its allocator, which is
	/// why the helpers below cast a std.bj pointer to std.CopyBuffer.
	/// </summary>
	[DllImport("namloc", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.CopyBuffer* AllocatorAssign(std.CopyBuffer* target, std.CopyBuffer* source);

	[DllImport("allocate", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void AllocatorDeallocate(std.CopyBuffer* allocator, sbyte* memory, uint count);

	[DllImport("size", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte* AllocatorAllocate(std.CopyBuffer* allocator, uint count);

	[DllImport("max_size", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe int BufferPutChar(std.am* buffer, sbyte character);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("Pnext", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	public static extern unsafe void BufferFlush(std.am* buffer);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("Getplace", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe std.CopyHandle* RangeAssign(std.CopyHandle* target, std.CopyHandle* source);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("increment_1", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	public static extern unsafe void BufferClose(std.am* buffer);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("bind_1", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	public static extern unsafe std.ay* GetStreamSentry(std.aw* stream);

	[DllImport("_Eos", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void SentryDestroy(std.ay* sentry);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("Rdbuf", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	public static extern unsafe uint AllocatorMaxSize(std.CopyBuffer* allocator);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("_Xlen", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	public static extern unsafe int BufferWrite(std.am* buffer, sbyte* data, int count);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("Noread", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte StreamPeek(std.aw* stream);

	/// <summary>
	/// The result is read as one byte, so only the low byte of the native return value counts.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("_set_new_mode", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool IsCrtReady();

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("strncmp", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	public static extern unsafe int strncmp(sbyte* left, sbyte* right, uint count);

	/// <summary>
	/// ReadFile and WriteFile return nonzero on success and report the byte count through the uint
	/// pointer. When they return zero, GetLastError supplies the reason.
	/// </summary>
	[DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe int ReadFile(void* file, void* buffer, uint count, uint* bytesRead, _OVERLAPPED* overlapped);

	[DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe int WriteFile(void* file, void* buffer, uint count, uint* bytesWritten, _OVERLAPPED* overlapped);

	[DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern uint GetLastError();

	/// <summary>
	/// SetFilePointer returns the low 32 bits of the new position and uses distanceHigh for the
	/// high part when that pointer is given. moveMethod 0, 1 and 2 count from the start, the
	/// current position and the end.
	/// </summary>
	[DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe uint SetFilePointer(void* file, int distance, int* distanceHigh, uint moveMethod);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("str", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.ay* StreamInsertString(std.ay* stream, std.FixedRecord* text);

	[DllImport("_invalid_parameter_noinfo", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void _invalid_parameter_noinfo();

	/// <summary>
	/// These are the C++ runtime's exception-object routines. Each takes raw exception pointers,
	/// and none of them is called from the helpers below.
	/// </summary>
	[DllImport("__CxxUnregisterExceptionObject", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe void __CxxUnregisterExceptionObject(void* exceptionObject, int result);

	[DllImport("__CxxQueryExceptionSize", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int __CxxQueryExceptionSize();

	[DllImport("__CxxDetectRethrow", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe int __CxxDetectRethrow(void* exceptionPointers);

	[DllImport("__CxxRegisterExceptionObject", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxRegisterExceptionObject(void* exceptionPointers, void* storage);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("__CxxExceptionFilter", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	public static extern unsafe int __CxxExceptionFilter(void* exceptionPointers, void* type, int flags, void* handler);

	/// <summary>
	/// Allocates size bytes through the native allocator and returns the block as an untyped
	/// pointer.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("New", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	public static extern unsafe void* @new(uint size);

	[DllImport("invalid_argument", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.exception* ExceptionAssign(std.exception* target, std.exception* source);

	[DllImport("_CxxThrowException", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe void _CxxThrowException(void* exceptionObject, _s__ThrowInfo* throwInfo);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("out_of_range", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	public static extern unsafe std.exception* ExceptionDestroy(std.exception* exception);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("Delete", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	public static extern unsafe void ReleaseMemory(void* memory);

	[DllImport("memmove_s", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int memmove_s(void* destination, uint destinationSize, void* source, uint count);

	[DllImport("delete", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void delete(void* memory);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("_Doraise", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	public static extern unsafe void ExceptionRelease(std.exception* exception);

	/// <summary>
	/// Declared without DllImport, so these are bound to native code in this module and not looked
	/// up by name in a separate library.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void ReleaseWaveFormat(tWAVEFORMATEX* format);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int CloseWaveFile(CFileWave* waveFile);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe tWAVEFORMATEX* ReadWaveFormat(CFileWave* waveFile, tWAVEFORMATEX* format);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void SetWaveFormat(CFileWave* waveFile, tWAVEFORMATEX* format);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public static extern unsafe std.FixedRecord* StringAddOp(std.FixedRecord* result, std.FixedRecord* left, std.FixedRecord* right);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* AllocWaveBuffer(CFileWave* waveFile, uint flags);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool DecoderIsValid(global::FLAC.Decoder.File* decoder);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public static extern unsafe global::FLAC.Decoder.File.State* DecoderGetState(global::FLAC.Decoder.File* decoder, global::FLAC.Decoder.File.State* state);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool DecoderFinish(global::FLAC.Decoder.File* decoder);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool DecoderOpenFile(global::FLAC.Decoder.File* decoder, sbyte* fileName);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public static extern unsafe void DecoderReset(global::FLAC.Decoder.File* decoder);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe global::FLAC.Decoder.File* DecoderCreate(global::FLAC.Decoder.File* decoder);

	/// <summary>
	/// preventClipping is passed as an int, and any nonzero value turns it on.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern double grabbag__replaygain_compute_scale_factor(double peak, double gain, double preamp, int preventClipping);

	/// <summary>
	/// The int result reports the outcome, and the gain and peak values come back through the two
	/// double pointers.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int grabbag__replaygain_load_from_vorbiscomment(FLAC__StreamMetadata* block, int albumMode, double* gain, double* peak);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe CFileWave* OpenWaveFile(CFileWave* waveFile);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint WriteWaveData(CFileWave* waveFile, sbyte* data, uint count);

	/// <summary>
	/// input holds one int array per channel, and wideSamples is the number of samples in each
	/// channel. The packed bytes are written to data, converting from sourceBitsPerSample to
	/// targetBitsPerSample.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint FLAC__plugin_common__pack_pcm_signed_little_endian(byte* data, int** input, uint wideSamples, uint channels, uint sourceBitsPerSample, uint targetBitsPerSample);

	/// <summary>
	/// Every flag here, including littleEndian, unsignedData, hardLimit and doDithering, is an int
	/// where nonzero means on. ditherContext carries dither state from one call to the next.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public static extern unsafe uint FLAC__replaygain_synthesis__apply_gain(byte* data, int littleEndian, int unsignedData, int** input, uint wideSamples, uint channels, uint sourceBitsPerSample, uint targetBitsPerSample, double scale, int hardLimit, int doDithering, DitherContext* ditherContext);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public static extern unsafe HMMIO__* GetWaveHandle(CFileWave* waveFile, sbyte* fileName);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _getFiberPtrId();

	[DllImport("_amsg_exit", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void _amsg_exit(int code);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void __security_init_cookie();

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	public static extern void Sleep(uint milliseconds);

	/// <summary>
	/// The mscoree imports carry managed strings, exceptions and an EventHandler straight to native
	/// code. ReportErrorWithException and ChainExceptions are how the startup code below surfaces
	/// load failures.
	/// </summary>
	[DllImport("mscoree.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ReportErrorWithException(string message, Exception innerException);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("mscoree.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	public static extern void ReportError(string message);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("mscoree.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void ResetErrorState();

	[DllImport("mscoree.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void ChainExceptions(Exception first, Exception second);

	[DllImport("mscoree.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void RegisterAppExitHandler(EventHandler handler);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("mscoree.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void _cexit();

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("mscoree.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* exceptionPointers);

	[DllImport("mscoree.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void terminate();

	/// <summary>
	/// _encode_pointer and _decode_pointer are a pair, and the _initatexit methods store exit-list
	/// pointers only in encoded form.
	/// </summary>
	[DllImport("mscoree.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe void* _encode_pointer(void* pointer);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("mscoree.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe void* _decode_pointer(void* pointer);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("mscoree.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	public static extern unsafe void* _encoded_null();

	/// <summary>
	/// Only the first 4-byte word, the owner word, is cleared. The rest of the iterator keeps its
	/// bytes.
	/// </summary>
	internal unsafe static std._Iterator_base* ResetIterator(std._Iterator_base* iterator)
	{
		*(int*)iterator = 0;
		return iterator;
	}

	internal static unsafe sbyte* GetLogicErrorWhat(std.logic_error* error)
	{
		// The message string sits 12 bytes into the error object, and the returned pointer refers
		// to that string's own buffer.
		return StringCStr((std.FixedRecord*)((nint)error + 12));
	}

	internal static unsafe sbyte* GetRuntimeErrorWhat(std.runtime_error* error)
	{
		// Uses the same 12-byte offset as GetLogicErrorWhat, so both error types keep their
		// message at the same place.
		return StringCStr((std.FixedRecord*)((nint)error + 12));
	}

	internal static unsafe void DestroyTrackException(syleNexException* exception)
	{
		// The exception pointer is passed as-is, so the start of the object is treated as the type
		// DestroyLocale expects.
		DestroyLocale((std.ak*)exception);
	}

	internal static unsafe int ChunkBaseKind(flp_wutl.ChunkBase* chunk)
	{
		// Returns the constant 1 and never reads chunk.
		return 1;
	}

	internal static unsafe int DataChunkSize(flp_wutl.DataChunk* chunk)
	{
		// Returns the constant 9 and never reads chunk.
		return 9;
	}

	internal static unsafe void SwapByteOrder(uint* value)
	{
		// Reverses the four bytes in place. For 0x11223344, the left half gives (0x00220000 |
		// 0x00001122) >> 8 = 0x00002211, and the right half gives (0x33440000 | 0x3300) << 8 =
		// 0x44330000, because the shift drops the top byte. Their OR is 0x44332211.
		var original = *value;
		*value = (original & 16711680 | original >> 16) >> 8 | (original << 16 | original & 65280) << 8;
	}

	internal static unsafe void DestroyChunkBase(flp_wutl.ChunkBase* chunk)
	{
		// Only the string member 20 bytes into the chunk is destroyed. Nothing else in the chunk
		// is touched.
		StringDestroy((std.FixedRecord*)((nint)chunk + 20));
	}

	internal static unsafe std.u* MakeBeginIterator(std.bj* vector, std.u* iterator)
	{
		// Pointers are held as 32-bit ints here, so this layout only fits a 32-bit process. The
		// container word is cleared before the check, and the check reads the begin pointer
		// against the end pointer as unsigned values.
		var first = *(int*)((nint)vector + 4);
		*(int*)iterator = 0;
		if ((uint)first > (uint)*(int*)((nint)vector + 8))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = (int)vector;
		*(int*)((nint)iterator + 4) = first;
		return iterator;
	}

	internal static unsafe std.u* MakeEndIterator(std.bj* vector, std.u* iterator)
	{
		// This mirrors MakeBeginIterator, but the second iterator word gets the end pointer at
		// offset 8 rather than the begin pointer.
		var last = *(int*)((nint)vector + 8);
		*(int*)iterator = 0;
		if ((uint)*(int*)((nint)vector + 4) > (uint)last)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = (int)vector;
		*(int*)((nint)iterator + 4) = last;
		return iterator;
	}

	internal static unsafe uint GetVectorSize(std.bj* vector)
	{
		var first = (uint)*(int*)((nint)vector + 4);
		// Elements are bytes, so the size is end minus begin. For begin 0x1000 and end 0x1010 the
		// result is 16. A null begin gives 0 without reading end.
		return first != 0u ? (uint)(*(int*)((nint)vector + 8) - (int)first) : 0u;
	}

	/// <summary>
	/// All three pointers are cleared first, so a capacity of 0 or a throwing allocation leaves an
	/// empty vector. On success begin and end both point at the new block and the capacity pointer
	/// marks its end. For 64 bytes at 0x2000 that gives 0x2000, 0x2000 and 0x2040.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ReserveStorage(std.bj* vector, uint _Capacity)
	{
		*(int*)((nint)vector + 4) = 0;
		*(int*)((nint)vector + 8) = 0;
		*(int*)((nint)vector + 12) = 0;
		if (_Capacity == 0)
		{
			return false;
		}
		if (AllocatorMaxSize((std.CopyBuffer*)vector) < _Capacity)
		{
			// oc is called when the request is larger than the allocator's maximum size, before
			// any allocation is tried.
			oc();
		}
		var storage = AllocatorAllocate((std.CopyBuffer*)vector, _Capacity);
		*(int*)((nint)vector + 4) = (int)storage;
		*(int*)((nint)vector + 8) = (int)storage;
		*(int*)((nint)vector + 12) = (int)((nint)storage + (int)_Capacity);
		return true;
	}

	internal static unsafe void ReleaseStorage(std.bj* vector)
	{
		// The freed length is the capacity pointer minus begin, not end minus begin, so unused
		// reserved bytes are returned too. A null begin skips deallocation, and all three pointers
		// end up at 0 either way.
		var first = (uint)*(int*)((nint)vector + 4);
		if (first != 0u)
		{
			AllocatorDeallocate((std.CopyBuffer*)vector, (sbyte*)first, (uint)*(int*)((nint)vector + 12) - first);
		}
		*(int*)((nint)vector + 4) = 0;
		*(int*)((nint)vector + 8) = 0;
		*(int*)((nint)vector + 12) = 0;
	}

	internal static unsafe std.br* ConstructAllocator(std.br* allocator, std.CopyBuffer* _Al)
	{
		// The allocator is copied into the start of the object, and the same pointer is returned
		// so calls can be chained.
		AllocatorAssign((std.CopyBuffer*)allocator, _Al);
		return allocator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsSentryOk(std.ay.sentry* sentry)
	{
		// The sentry's flag is the byte at offset 4, and any nonzero value counts as true.
		return *(byte*)((nint)sentry + 4) != 0;
	}

	internal static unsafe uint GetCapacity(std.bj* vector)
	{
		// Returns the allocator's maximum size. It does not measure the distance from begin to the
		// capacity pointer at offset 12.
		return AllocatorMaxSize((std.CopyBuffer*)vector);
	}

	internal static unsafe void CopyRangeNoop(std.bj* vector, sbyte* _First, sbyte* _Last)
	{
	}

	internal static unsafe std.u* MakeIteratorFromPointer(std.u* iterator, sbyte* _Ptr, std._Container_base* _Pvector)
	{
		*(int*)iterator = 0;
		// The pointer must lie between the container's begin and end inclusive, so end itself
		// gives a valid past-the-end iterator. With begin 0x1000 and end 0x1010, 0x1010 passes and
		// 0x1011 triggers the invalid-parameter call. A null container triggers it too.
		if (_Pvector == null || (uint)*(int*)((nint)_Pvector + 4) > (uint)_Ptr || (uint)_Ptr > (uint)*(int*)((nint)_Pvector + 8))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = (int)_Pvector;
		*(int*)((nint)iterator + 4) = (int)_Ptr;
		return iterator;
	}

	internal static unsafe std.bu* ResetIteratorBase(std.bu* iterator)
	{
		*(int*)iterator = 0;
		return iterator;
	}

	internal static unsafe void DestroyRange(sbyte* _First, sbyte* _Last, std.CopyBuffer* _Al)
	{
	}

	internal static unsafe std._Scalar_ptr_iterator_tag MakeScalarTag(sbyte** first, sbyte** second)
	{
		// The tag has no data and only selects an overload, so both arguments are ignored.
		return default(std._Scalar_ptr_iterator_tag);
	}

	internal static unsafe void DestroyScalarRange(sbyte* _First, sbyte* _Last, std.CopyBuffer* _Al, std._Scalar_ptr_iterator_tag tag)
	{
	}

	internal static unsafe sbyte* GetIteratorBase(std.u* _It)
	{
		// The second word of the iterator holds the raw element pointer, and the container word is
		// ignored.
		return (sbyte*)*(int*)((nint)_It + 4);
	}

	internal static unsafe std._Scalar_ptr_iterator_tag MakeScalarTagFrom(std.u* iterator, sbyte** pointer)
	{
		return default(std._Scalar_ptr_iterator_tag);
	}

	internal static unsafe sbyte* CopyChecked(sbyte* _First, sbyte* _Last, sbyte* _Dest, std.CopyBuffer* allocator, std._Scalar_ptr_iterator_tag scalarTag, std._Range_checked_iterator_tag checkedTag)
	{
		// The count is taken from the pointer difference, and the destination end is worked out
		// before copying. For first 0x100, last 0x108 and dest 0x200, 8 bytes are moved and 0x208
		// is returned.
		var count = (uint)(int)((nint)_Last - (nint)_First);
		var destinationEnd = (nint)_Dest + (int)count;
		if (count > 0u)
		{
			// memmove_s allows overlapping ranges and is given the count as the destination size.
			// A zero count skips the call and returns _Dest unchanged.
			memmove_s(_Dest, count, _First, count);
		}
		return (sbyte*)destinationEnd;
	}

	internal static unsafe sbyte* GetCheckedBase(std.u* _It, std._Different_checked_iterator_base_type_tag tag)
	{
		// The tag argument only selects this overload, and the result matches GetIteratorPointer.
		return (sbyte*)*(int*)((nint)_It + 4);
	}

	internal static unsafe sbyte* GetIteratorPointer(std.u* iterator)
	{
		return (sbyte*)*(int*)((nint)iterator + 4);
	}

	internal static unsafe FLAC__StreamDecoderWriteStatus WriteFrameCallback(FlapFlacFile* flacFile, FLAC__Frame* frame, int** buffer)
	{
		// Offset 8 holds the CFileWave pointer that FinishFlacFile reads later. While it is still
		// null, ox gets the frame, whose header comes first, before the samples are passed on.
		if (*(int*)((nint)flacFile + 8) == 0)
		{
			ox(flacFile, (FLAC__FrameHeader*)frame);
		}
		// The frame header's first int is the block size, the number of samples per channel that
		// buffer holds for this frame.
		ov(flacFile, buffer, *(int*)frame);
		// The result is CONTINUE on every path, so this callback never stops decoding.
		return FLAC__StreamDecoderWriteStatus.FLAC__STREAM_DECODER_WRITE_STATUS_CONTINUE;
	}

	/// <summary>
	/// Ignores every status and changes no state.
	/// </summary>
	internal static unsafe void ErrorCallback(FlapFlacFile* flacFile, FLAC__StreamDecoderErrorStatus status)
	{
	}

	internal static unsafe void FinishFlacFile(FlapFlacFile* flacFile)
	{
		// The FlapFlacFile pointer is passed directly as the decoder, so the decoder object starts
		// at offset 0.
		DecoderFinish((global::FLAC.Decoder.File*)flacFile);
		// The wave pointer is read again after closing rather than reused, and the close and
		// buffer calls only run when it is non-null. A decoder that never delivered a frame
		// therefore skips both.
		if (*(CFileWave**)((nint)flacFile + 8) != null)
		{
			CloseWaveFile(*(CFileWave**)((nint)flacFile + 8));
		}
		var waveFile = *(CFileWave**)((nint)flacFile + 8);
		if (waveFile != null)
		{
			AllocWaveBuffer(waveFile, 1u);
		}
	}

	[DebuggerStepThrough]
	internal static unsafe ds* AllocateGcHandle(ds* target)
	{
		// The handle is allocated with no target and stored as a 32-bit int in the first word of
		// target. It stays allocated until FreeGcHandle is called.
		System.IntPtr handle = (System.IntPtr)GCHandle.Alloc(null);
		*(int*)target = (int)handle.ToPointer();
		return target;
	}

	[DebuggerStepThrough]
	internal static unsafe void FreeGcHandle(ds* target)
	{
		// The stored int is turned back into a GCHandle and freed. The slot is then set to 0.
		System.IntPtr handle = new System.IntPtr(*(int*)target);
		GCHandle gcHandle = (GCHandle)handle;
		gcHandle.Free();
		*(int*)target = 0;
	}

	[DebuggerStepThrough]
	internal static unsafe ds* SetProgressTarget(ds* target, zalbeLia.FlacWrapper.ProgressEvent progressEvent)
	{
		// The slot must already hold a handle from AllocateGcHandle. This call replaces only the
		// handle's target, not the handle.
		System.IntPtr handle = new System.IntPtr(*(int*)target);
		GCHandle gcHandle = (GCHandle)handle;
		gcHandle.Target = progressEvent;
		return target;
	}

	internal static unsafe zalbeLia.FlacWrapper.ProgressEvent GetProgressTarget(ds* target)
	{
		System.IntPtr handle = new System.IntPtr(*(int*)target);
		GCHandle gcHandle = (GCHandle)handle;
		// Returns null when no progress delegate has been set, because the handle was allocated
		// with a null target.
		return (zalbeLia.FlacWrapper.ProgressEvent)gcHandle.Target;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNativeDllMainAttached()
	{
		// uint.MaxValue means no dllmain reason has been recorded.
		return __native_dllmain_reason != uint.MaxValue;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNativeDllMainProcessAttach()
	{
		// Reason 1 is process attach.
		return __native_dllmain_reason == 1;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNativeDllMainProcessDetach()
	{
		// Reason 0 is process detach.
		return __native_dllmain_reason == 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsVcclritAttached()
	{
		// uint.MaxValue marks the vcclrit reason as unset, the same convention as the dllmain
		// reason.
		return __native_vcclrit_reason != uint.MaxValue;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsSafeForManagedCode()
	{
		// When no native dllmain reason is recorded, or the vcclrit reason is set, managed code
		// is safe. Otherwise it is safe only for reasons other than process attach (1) and
		// process detach (0).
		if (__native_dllmain_reason == uint.MaxValue)
		{
			return true;
		}
		if (__native_vcclrit_reason != uint.MaxValue)
		{
			return true;
		}
		return __native_dllmain_reason != 1 && __native_dllmain_reason != 0;
	}

	internal unsafe static int KeepAliveCookie(void* cookie)
	{
		// The cookie is never read, and the method returns 0 on every call.
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeedsInitialization()
	{
		// Initialization is needed when one init path lacks its completion flag, or when the other
		// path lacks its flag while native startup is still uninitialized.
		return (pr() && !la) || (ps() && !lc && __native_startup_state == __enative_startup_state.__uninitialized);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool GetLoadedFlag()
	{
		// Returns lb unchanged.
		return lb;
	}

	internal static void ResetExitHook()
	{
		// Each Reset method writes one field back to its starting value and touches no other
		// field.
		exitHookRegistered = 0;
	}

	internal static void ResetExitInProgress()
	{
		exitInProgress = 0;
	}

	internal static void ResetStartedFlag()
	{
		isStarted = false;
	}

	internal static void ResetStartupState()
	{
		startupState = c.Progress.State.Uninitialized;
	}

	internal static void ResetLoadState()
	{
		loadState = c.Progress.State.Uninitialized;
	}

	internal static void ResetDomainState()
	{
		domainState = c.Progress.State.Uninitialized;
	}

	internal static void ResetModuleState()
	{
		moduleState = c.Progress.State.Uninitialized;
	}

	internal unsafe static void InitializeDefaultAppDomain(c.LanguageSupport* languageSupport)
	{
		// The message is stored before pv runs, so if pv throws, the message read back from the
		// same slot names this stage.
		SetErrorMessage((ep*)languageSupport, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		pv();
	}

	[DebuggerStepThrough]
	internal unsafe static void RegisterForUnloadEvents(c.LanguageSupport* languageSupport)
	{
		// The message is stored before registration so that a failure is reported with this text.
		// OnDomainUnload is the handler that runs on exit.
		SetErrorMessage((ep*)languageSupport, "The C++ module failed to load during registration for the unload events.\n");
		RegisterAppExitHandler(new EventHandler(OnDomainUnload));
	}

	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	internal unsafe static int NativeCleanup(void* cookie)
	{
		// The exit callbacks run before any flag is cleared. _cexit runs only when ll is set, and
		// only then are the native startup state and ll reset.
		_exit_callback();
		la = false;
		if (ll)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			ll = false;
		}
		lc = false;
		// The result is 0 on every path.
		return 0;
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	internal static void OnDomainUnload(object source, EventArgs arguments)
	{
		// Exchange returns the old value, so a second unload sees 1 and skips everything. The exit
		// callback runs before qm, and qm runs only when the decrement reaches zero. With ld at 2,
		// one pass brings it to 1 without calling qm.
		if (exitHookRegistered != 0 && System.Threading.Interlocked.Exchange(ref exitInProgress, 1) == 0)
		{
			var isLast = System.Threading.Interlocked.Decrement(ref ld) == 0;
			_app_exit_callback();
			if (isLast)
			{
				qm();
			}
		}
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal unsafe static void ReleaseOnFailure(c.LanguageSupport* languageSupport, Exception innerException)
	{
		try
		{
			// This undoes the increment that InitializeModule took. When the count falls to zero,
			// qm runs after the exit callback, as in OnDomainUnload.
			var isLast = System.Threading.Interlocked.Decrement(ref ld) == 0;
			RunAppExitCallback();
			if (isLast)
			{
				qm();
			}
		}
		catch (Exception ex)
		{
			// A cleanup exception is chained to the original failure rather than thrown on. A
			// non-Exception throw is chained as null.
			ChainExceptions(innerException, ex);
		}
		catch
		{
			ChainExceptions(innerException, null);
		}
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal unsafe static void InitializeModule(c.LanguageSupport* languageSupport)
	{
		var countTaken = false;
		// The increment runs inside an empty try's finally within a constrained region, so the
		// count and countTaken are set together and an interruption cannot fall between them.
		System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetErrorMessage((ep*)languageSupport, "The C++ module failed to load.\n");
			System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				System.Threading.Interlocked.Increment(ref ld);
				countTaken = true;
			}
			qj(languageSupport);
		}
		catch (Exception innerException)
		{
			// The count is released only if it was taken. The error is then reported with
			// whichever message was stored last, so the text names the last stage that was
			// entered.
			if (countTaken)
			{
				ReleaseOnFailure(languageSupport, innerException);
			}
			ReportErrorWithException(GetErrorMessage((ep*)languageSupport), innerException);
		}
		catch
		{
			if (countTaken)
			{
				ReleaseOnFailure(languageSupport, null);
			}
			ReportErrorWithException(GetErrorMessage((ep*)languageSupport), null);
		}
	}

	internal unsafe static c.LanguageSupport* CreateNativeHandle(c.LanguageSupport* languageSupport)
	{
		// The first word of languageSupport becomes a GCHandle slot, which SetErrorMessage and
		// GetErrorMessage share until ReleaseNativeHandle frees it.
		AllocGcHandleRaw((ep*)languageSupport);
		return languageSupport;
	}

	internal unsafe static void ReleaseNativeHandle(c.LanguageSupport* languageSupport)
	{
		FreeGcHandleRaw((ep*)languageSupport);
	}

	[DebuggerStepThrough]
	internal unsafe static ep* AllocGcHandleRaw(ep* target)
	{
		// This works like AllocateGcHandle but for an ep slot, and the handle starts with a null
		// target.
		System.IntPtr handle = (System.IntPtr)GCHandle.Alloc(null);
		*(int*)target = (int)handle.ToPointer();
		return target;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeGcHandleRaw(ep* target)
	{
		// The slot is set to 0 after the handle is freed.
		System.IntPtr handle = new System.IntPtr(*(int*)target);
		GCHandle gcHandle = (GCHandle)handle;
		gcHandle.Free();
		*(int*)target = 0;
	}

	[DebuggerStepThrough]
	internal unsafe static ep* SetErrorMessage(ep* target, string message)
	{
		// Only the handle's target changes, so every later GetErrorMessage on this slot returns
		// this string.
		System.IntPtr handle = new System.IntPtr(*(int*)target);
		GCHandle gcHandle = (GCHandle)handle;
		gcHandle.Target = message;
		return target;
	}

	internal unsafe static string GetErrorMessage(ep* target)
	{
		System.IntPtr handle = new System.IntPtr(*(int*)target);
		GCHandle gcHandle = (GCHandle)handle;
		// Returns null if no message has been stored since the handle was allocated.
		return (string)gcHandle.Target;
	}

	internal static unsafe void RegisterExitCallback()
	{
		// Passes the address of rc, not a value, to _atexit_m_appdomain.
		_atexit_m_appdomain(&rc);
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool EnsureExitListInitialized()
	{
		// qx runs only when qy reports false, and qy is checked again afterwards so the result
		// reflects any change qx made.
		if (!qy())
		{
			qx();
		}
		return qy();
	}

	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		var result = 0;
		if (EnsureExitListInitialized())
		{
			// AllocHGlobal throws on failure instead of returning null. 128 bytes holds 32
			// four-byte function-pointer slots, which matches lr. ls and lt start equal, so the
			// list is empty.
			var storage = System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
			ls = (delegate*<void>*)_encode_pointer(storage.ToPointer());
			lt = ls;
			lr = 32u;
			result = 1;
		}
		// Returns 1 only when the exit list was initialized, and 0 otherwise.
		return result;
	}

	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		// The setup matches _initatexit_m but writes the app-domain fields.
		if (EnsureExitListInitialized())
		{
			var storage = System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(storage.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		// Returns 1 even when the exit list was not initialized and nothing was allocated.
		return 1;
	}

	[DebuggerStepThrough]
	internal unsafe static void SetHandleValue(c.ThreadLocalData* data, object value)
	{
		*(int*)data = 0;
		// The first word is cleared before rk is called with the value.
		rk(data, value);
	}

	[DebuggerStepThrough]
	internal unsafe static System.ValueType GetHandleValue(c.ThreadLocalData* data)
	{
		// A first word of 0 means no handle and gives null. Any other value is rebuilt into a
		// GCHandle and returned boxed as a ValueType.
		var handleValue = (uint)*(int*)data;
		if (handleValue != 0)
		{
			System.IntPtr handle = new System.IntPtr(handleValue);
			return (System.ValueType)GCHandle.FromIntPtr(handle);
		}
		return null;
	}

	[DebuggerStepThrough]
	internal static System.ModuleHandle GetThisModuleHandle()
	{
		// Uses the module that contains c.ThisModule, so tokens resolve against this module's
		// metadata.
		return typeof(c.ThisModule).Module.ModuleHandle;
	}

	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
	{
		// The pointer value is cast to an int and used as a method metadata token. The resolved
		// method's native entry point is returned as a function pointer.
		return (delegate*<void*>)GetThisModuleHandle().ResolveMethodHandle((int)(void*)methodToken).GetFunctionPointer().ToPointer();
	}
}
