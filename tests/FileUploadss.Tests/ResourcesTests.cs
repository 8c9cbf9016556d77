/*
 * Reads the program's WPF resource bundle and checks that six window images are among its keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using Xunit;

namespace FileUploadss.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void WindowImagesAreBuiltIntoTheProgram()
        {
            HashSet<String> keys = new HashSet<String>();
            // If the bundle is missing the stream is null and ResourceReader throws.
            using (Stream stream = Program.Assembly.GetManifestResourceStream("FileUploadss.g.resources"))
            using (ResourceReader reader = new ResourceReader(stream))
            {
                foreach (DictionaryEntry entry in reader)
                {
                    keys.Add((String)entry.Key);
                }
            }
            // These keys are lowercase paths with spaces written as %20, so the test expects
            // resource names in that form.
            foreach (String szKey in new[] { "images/window%20close.png", "images/window%20close%202.png",
                "images/window%20minimize.png", "images/window%20minimize%202.png", "images/abort.png", "images/mail.png" })
            {
                Assert.Contains(szKey, keys);
            }
        }
    }
}
