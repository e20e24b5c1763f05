/*
 * Starts a command line as a hidden child process through Win32 calls, either without waiting
 * (Create_Process) or while capturing its stdout and stderr (Create_Process_Read). The capturing
 * path first creates two anonymous pipes and makes only the child's ends inheritable. It passes
 * those ends in STARTUPINFO, closes the parent's copies of the write ends, then drains the output
 * pipe through Read until it gives no more bytes. After that it waits for the child and reads its
 * exit code to decide what goes into output. Both methods return 1 once the process has started,
 * and the Win32 error code when CreateProcess fails.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;
namespace CreateNamespace
{
    public class CreatingProcess
    {
        /// <summary>
        /// Filled by CreateProcess with the handles and ids of the new process and of its first
        /// thread.
        /// </summary>
        public struct PROCESS_INFORMATION
        {
            public IntPtr hProcess;
            public IntPtr hThread;
            public uint dwProcessId;
            public uint dwThreadId;
        };

        public struct SECURITY_ATTRIBUTES
        {
            public Int32 length;
            public IntPtr lpSecurityDescriptor;
            public bool bInheritHandle;
        };

        /// <summary>
        /// Field order and types follow the Win32 layout because the struct is passed by ref to
        /// CreateProcess, and cb must hold its marshalled size.
        /// </summary>
        public struct STARTUPINFO
        {
            public uint cb;
            public String lpReserved;
            public String lpDesktop;
            public String lpTitle;
            public uint dwX;
            public uint dwY;
            public uint dwXSize;
            public uint dwYSize;
            public uint dwXCountChars;
            public uint dwYCountChars;
            public uint dwFillAttribute;
            public uint dwFlags;
            public Int16 wShowWindow;
            public Int16 cbReserved2;
            public IntPtr lpReserved2;
            public IntPtr hStdInput;
            public IntPtr hStdOutput;
            public IntPtr hStdError;
        }

    
        private const Int32 STD_OUTPUT_HANDLE = -11;
        private const Int32 HANDLE_FLAG_INHERIT = 0x00000001;
        private const Int32 OPEN_EXISTING = 3;
        /// <summary>
        /// Added to STARTF_USESTDHANDLES this gives 0x101, so CreateProcess honours both
        /// wShowWindow and the three std handle fields.
        /// </summary>
        private static UInt32 STARTF_USESHOWWINDOW = 0x00000001;
        private static UInt32 STARTF_USESTDHANDLES = 0x00000100;
        private static Int16 SW_HIDE = 0;


        [DllImport("kernel32.dll")]
        static extern Int32 CloseHandle(IntPtr hObject);

        [DllImport("kernel32.dll")]
        static extern Int32 WaitForSingleObject(
            IntPtr hHandle,         
            Int32 dwMilliseconds   
            );

        [DllImport("kernel32.dll")]
        static extern Int32 GetExitCodeProcess(
                           IntPtr hProcess,  
                           ref Int32 lpExitCode  
                           );

        [DllImport("kernel32.dll")]
        static extern bool CreatePipe(out IntPtr phReadPipe,   
                    out IntPtr phWritePipe,
                      IntPtr lpPipeAttributes,  
                      UInt32 nSize  
                      );

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern unsafe bool ReadFile(IntPtr hfile,
                    void* pBuffer,
                    Int32 NumberOfBytesToRead,
                    Int32* pNumberOfBytesRead,
                    Int32 pOverlapped  
                    );

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool CreateProcess(
           string lpApplicationName,
           string lpCommandLine,
           IntPtr lpProcessAttributes,
           IntPtr lpThreadAttributes,
           bool bInheritHandles,
           uint dwCreationFlags,
           IntPtr lpEnvironment,
           string lpCurrentDirectory,
           ref STARTUPINFO lpStartupInfo,
           out PROCESS_INFORMATION lpProcessInformation);

        [DllImport("kernel32.dll")]
        static extern IntPtr GetStdHandle(Int32 StdHandle);


        [DllImport("kernel32.dll")]
        static extern bool SetStdHandle(Int32 nStdHandle, IntPtr hHandle);

        [DllImport("kernel32.dll")]
        static extern bool SetHandleInformation(
                        IntPtr hObject,
                        Int32 dwMask,
                        UInt32 dwFlags
                     );

        [DllImport("kernel32", SetLastError = true)]
        static extern IntPtr CreateFile(
                          string filename,
                          UInt32 desiredAccess,
                          UInt32 shareMode,
                          IntPtr attributes,
                          UInt32 creationDisposition,
                          UInt32 flagsAndAttributes,
                          IntPtr templateFile
                        );


        /// <summary>
        /// Pins buffer so ReadFile can write straight into it at offset index, reading at most
        /// count bytes synchronously. Any failure, including a pipe whose write ends are all
        /// closed, returns 0, and the caller's loop treats 0 as the end of output.
        /// </summary>
        public static unsafe int Read(byte[] buffer,
                            int index, int count,IntPtr hStdOut)
        {
            
            int bytesRead = 0;
            
            fixed (byte* p = buffer)
            {
                if (!ReadFile(hStdOut, p + index, count, &bytesRead, 0))
                    return 0;
            }
            return bytesRead;
        }

        /// <summary>
        /// Launches the command line hidden and returns without waiting for it; bInheritHandles is
        /// false, so the child gets none of this process's handles.
        /// </summary>
        public static Int32 Create_Process(string applicationParameters)
        {
            STARTUPINFO startupinfo;
            SECURITY_ATTRIBUTES SecAtt;            

            SecAtt = new SECURITY_ATTRIBUTES();
            SecAtt.bInheritHandle = true;
            SecAtt.lpSecurityDescriptor = IntPtr.Zero;
            SecAtt.length = Marshal.SizeOf(typeof(SECURITY_ATTRIBUTES));
            SecAtt.lpSecurityDescriptor = IntPtr.Zero;            

            startupinfo = new STARTUPINFO();
            startupinfo.cb = (uint)Marshal.SizeOf(startupinfo);            
            startupinfo.dwFlags = STARTF_USESTDHANDLES + STARTF_USESHOWWINDOW;
            startupinfo.wShowWindow = SW_HIDE;
            
            
            PROCESS_INFORMATION processinfo;
            

              // With a null application name, the first token of applicationParameters names the
              // program to run.
              bool cpReturnvalue = CreateProcess
                 (
                             null,
                             applicationParameters,
                             IntPtr.Zero,
                             IntPtr.Zero,
                             false,
                             0,
                             IntPtr.Zero,
                             null,
                             ref startupinfo,
                             out processinfo
                 );
              if (!cpReturnvalue)
                  return Marshal.GetLastWin32Error();
              else
                  return 1;
            



        }


        /// <summary>
        /// Returns 1 whenever the process starts, so callers must inspect output to tell captured
        /// text from a failure message. If the start fails, output is null and the Win32 error code
        /// is returned.
        /// </summary>
        public static Int32 Create_Process_Read(string applicationParameters,out string output)
        {
            STARTUPINFO startupinfo;
            SECURITY_ATTRIBUTES SecAtt;
            PROCESS_INFORMATION processinfo;
            IntPtr pipeStdInRead, pipeStdInWrite;
            IntPtr pipeStdOutRead, pipeStdOutWrite;
            int exitCode = -1;

            SecAtt = new SECURITY_ATTRIBUTES();
            SecAtt.bInheritHandle = true;
            SecAtt.lpSecurityDescriptor = IntPtr.Zero;
            SecAtt.length = Marshal.SizeOf(typeof(SECURITY_ATTRIBUTES));
            SecAtt.lpSecurityDescriptor = IntPtr.Zero;
            
            bool psReturnvalue;
            // SECURITY_ATTRIBUTES is copied to unmanaged memory because CreatePipe takes a pointer
            // to it; bInheritHandle true makes both ends of each pipe inheritable at first.
            IntPtr pSecurityAttributes =Marshal.AllocHGlobal(Marshal.SizeOf(typeof(STARTUPINFO)));            
            Marshal.StructureToPtr(SecAtt, pSecurityAttributes, true);

           
              // The output pipe asks for 1024 * 200 = 204800 bytes of buffer, and the input pipe
              // for 1024.
              psReturnvalue = CreatePipe(out pipeStdOutRead, out 
                   pipeStdOutWrite, pSecurityAttributes, 1024 * 200 );
              // The parent's read end must not pass to the child, so clearing its inherit flag
              // leaves only the write end inheritable.
              SetHandleInformation(pipeStdOutRead, HANDLE_FLAG_INHERIT, 0);
              psReturnvalue = CreatePipe(out pipeStdInRead, out 
                      pipeStdInWrite, pSecurityAttributes,1024);
              // The parent also keeps the input write end to itself, so closing it later really
              // ends the child's input.
              SetHandleInformation(pipeStdInWrite, HANDLE_FLAG_INHERIT, 0);

              

            startupinfo = new STARTUPINFO();
            startupinfo.cb = (uint)Marshal.SizeOf(startupinfo);
            
            startupinfo.dwFlags = STARTF_USESTDHANDLES + STARTF_USESHOWWINDOW;
            startupinfo.wShowWindow = SW_HIDE;
            // Stdout and stderr share one pipe, so the captured text interleaves both streams.
            startupinfo.hStdOutput = pipeStdOutWrite;
            startupinfo.hStdError = pipeStdOutWrite;
            startupinfo.hStdInput = pipeStdInRead;

              // bInheritHandles must be true here, or the pipe ends set in startupinfo would not
              // be valid in the child.
              psReturnvalue = CreateProcess
                 (
                             null,
                             applicationParameters,
                             IntPtr.Zero,
                             IntPtr.Zero,
                             true,
                             0,
                             IntPtr.Zero,
                             null,
                             ref startupinfo,
                             out processinfo
                 );
              if (!psReturnvalue)
              {
                  output = null;
                  return Marshal.GetLastWin32Error();
              }
              else
              {
                  // The child has its own ends now: closing ours ends its input, and its output ends when it exits.
                  CloseHandle(pipeStdOutWrite);
                  CloseHandle(pipeStdInWrite);
                  StringBuilder text = new StringBuilder();
                  // The read buffer matches the output pipe size, and each read appends whatever
                  // has arrived so far.
                  Byte[] bytes = new Byte[1024 * 200];
                  for (int read; (read = Read(bytes, 0, bytes.Length, pipeStdOutRead)) > 0; )
                      text.Append(Encoding.ASCII.GetString(bytes, 0, read));
                  // Waits at most 100000 ms (100 s). By now the read loop has ended, which needs
                  // every write end of the output pipe closed, typically because the child exited.
                  WaitForSingleObject(processinfo.hProcess, 100000);
                  int exitCodeReturn = GetExitCodeProcess(processinfo.hProcess, ref exitCode);

                  // GetExitCodeProcess returns nonzero on success. Exit code 0 counts as success,
                  // and so does 259, which it reports while the process is still running, for
                  // example after the 100 s wait timed out.
                  if ((exitCodeReturn != 0 && exitCode == 0) ||
                       (exitCodeReturn == 1 && exitCode == 259))
                  {
                      Debug.WriteLine("Process Executed. ret = " + exitCodeReturn + ", exitCode = " + exitCode);
                      output = text.ToString();
                     
                  }
                  else
                  {
                      Debug.WriteLine("Process Execution Failed. ret = " + exitCodeReturn + ", exitCode = " + exitCode);
                      // On failure output carries the command line and the exit code instead of
                      // the captured text, e.g. "tool.exe /x failed with error code : 2".
                      output = applicationParameters + " failed with error code : " + exitCode;
                  }
                  
                  Marshal.FreeHGlobal(pSecurityAttributes);
                  return 1;
              }
        }

    }
}
