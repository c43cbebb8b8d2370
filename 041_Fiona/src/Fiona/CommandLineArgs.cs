namespace Fiona.Torrerix
{
    using System;
    using System.IO;
    using System.Linq;
    using CommandLine;

    /// <summary>
    /// The program's command line: /batch runs the workflow of the experiment in /params:file without
    /// the window (/ui shows it), /align and /frame choose the steps, /exit ends the program when the
    /// workflow is done, /error:file names the file a failed start writes its message to.
    /// </summary>
    public static class CommandLineArgs
    {
        [Argument(ArgumentTypes.AtMostOnce, LongName = "batch")]
        private static bool s_batch;
        [Argument(ArgumentTypes.AtMostOnce, LongName = "params")]
        private static string s_params;
        [Argument(ArgumentTypes.AtMostOnce, LongName = "align")]
        private static bool s_align;
        [Argument(ArgumentTypes.AtMostOnce, LongName = "frame")]
        private static bool s_frame;
        [Argument(ArgumentTypes.AtMostOnce, LongName = "exit")]
        private static bool s_exit;
        [Argument(ArgumentTypes.AtMostOnce, LongName = "ui")]
        private static bool? s_ui;
        [Argument(ArgumentTypes.AtMostOnce, LongName = "error")]
        private static string s_error;

        public static bool IsBatchMode { get { return s_batch; } }
        public static string ParametersFile { get { return s_params; } }
        public static bool Align { get { return s_align; } }
        public static bool Frame { get { return s_frame; } }
        public static bool ExitWhenDone { get { return s_exit; } }
        public static bool DisplayUI { get { return s_ui ?? !s_batch; } }
        public static string StartupErrorFile { get { return s_error; } }

        /// <summary>Reads the program's arguments; throws with the parser's messages when one is wrong.</summary>
        public static void Parse()
        {
            Parse(Environment.GetCommandLineArgs().Skip(1).ToArray());
        }

        public static void Parse(string[] args)
        {
            s_batch = s_align = s_frame = s_exit = false;
            s_ui = null;
            s_params = s_error = null;
            string errors = string.Empty;
            if (!new Parser(typeof(CommandLineArgs), message => errors += message + Environment.NewLine).Parse(args, null))
                throw new ArgumentException(errors.Trim());
        }

        /// <summary>Checks the arguments together and fills in the error file beside the parameters file.</summary>
        public static void Initialize()
        {
            if (s_batch && string.IsNullOrEmpty(s_params))
                throw new ArgumentException("Batch mode needs a parameters file (/params:file).");
            if (!string.IsNullOrEmpty(s_params))
                s_params = Path.GetFullPath(s_params);
            if (string.IsNullOrEmpty(s_error) && !string.IsNullOrEmpty(s_params))
                s_error = s_params + ".error";
        }
    }
}
