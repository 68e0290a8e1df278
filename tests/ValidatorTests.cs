/*
 * Checks that Validator.Call runs an executable with the supplied environment variables, captures
 * its standard output, reports exit code 1 as SuccessWithWarnings, and returns CallFailure for a
 * path with no file.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Fenlelio.SolmeRen.Validator;
using Xunit;

namespace Fenlelio.Tests
{
    public class ValidatorTests
    {
        [Fact]
        public void ValidatorExitCodeAndOutputAreRead()
        {
            string script = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".sh");
            File.WriteAllText(script, "#!/bin/sh\necho \"checked $PROJECT_DIR\"\nexit 1\n");
            // The script runs through its shebang, so it needs execute permission, which needs
            // chmod and /bin/sh on a Unix-like host.
            Process.Start("chmod", "+x " + script).WaitForExit();

            ValidatorOutput result = Validator.Call(script, new Dictionary<string, string> { { "PROJECT_DIR", "/p" } });

            Assert.Equal(eReturnCode.SuccessWithWarnings, result.ReturnCode);
            Assert.Equal("checked /p\n", result.OutputString);
            Assert.Equal(eReturnCode.CallFailure, Validator.Call(script + ".missing", new Dictionary<string, string>()).ReturnCode);
        }
    }
}
