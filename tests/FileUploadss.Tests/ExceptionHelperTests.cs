/*
 * Calls the program's ExceptionHelper.LineNumber through reflection and checks that it returns the
 * source line of a throw, and zero for an exception that was never thrown.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Xunit;

namespace FileUploadss.Tests
{
    public class ExceptionHelperTests
    {
        private static int LineNumber(Exception e)
        {
            // LineNumber is found by name and invoked with a null target, so it must be public and
            // static.
            MethodInfo method = Program.Assembly.GetType("FileUploadss.ExceptionHelper").GetMethod("LineNumber");
            return (int)method.Invoke(null, new object[] { e });
        }

        [Fact]
        public void ThrownExceptionGivesLineOfTheThrow()
        {
            Exception caught = null;
            int nThrowLine = 0;
            try
            {
                // Frame 0 is this method, so its line plus one is the throw statement below.
                nThrowLine = new StackFrame(0, true).GetFileLineNumber() + 1;
                throw new InvalidOperationException("upload failed");
            }
            catch (Exception ex)
            {
                caught = ex;
            }
            // Without symbol files GetFileLineNumber returns 0, which would make this 1.
            Assert.True(nThrowLine > 1);
            Assert.Equal(nThrowLine, LineNumber(caught));
        }

        [Fact]
        public void ExceptionNeverThrownGivesZero()
        {
            Assert.Equal(0, LineNumber(new InvalidOperationException("never thrown")));
        }
    }
}
