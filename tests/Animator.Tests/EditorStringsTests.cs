using System;
using System.Collections;
using System.Globalization;
using Animator.MediaDrawEditor;
using Xunit;

namespace Animator.Tests
{
    public class EditorStringsTests
    {
        [Fact]
        public void FormatKeysTakeTheArgumentsTheCallersPass()
        {
            Assert.Equal("Copy from a.png", string.Format(Strings.Copy_from_1, "a.png"));
            Assert.Equal("Name Box already exists", string.Format(Strings.Name__0__already_exists, "Box"));
            Assert.Equal("Moving from Layer L", string.Format(Strings.Moving_from_Layer__0, "L"));
            Assert.Equal("Selected Object S when Layer L", string.Format(Strings.Selected_Object__0_when_Layer__1, "S", "L"));
            string stamp = string.Format(Strings._0__yyyy_MM_dd_HH_mm_ss, new DateTime(2024, 5, 6, 7, 8, 9));
            Assert.Equal("2024_05_06_07_08_09", stamp);
            Assert.Equal("Event Switch", MediaDrawEditor.Core.Globals.LangResource.GetString("mdEventSwitch"));
        }

        [Fact]
        public void GridFieldNameKeysHoldThePropertyNames()
        {
            Assert.Equal("Rotangle", SR.Transformation);
            Assert.Equal("MovieBackColor", SR.UserFriendly);
            Assert.Equal("MaxReflectionLength", SR.Reflections);
            Assert.Equal("SymbolIndex", SR.SymbolIndex);
            int fields = 0;
            foreach (DictionaryEntry e in SR.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true))
            {
                string key = (string)e.Key;
                if (!key.EndsWith("Field")) continue;
                Assert.Equal(key.Substring(0, key.Length - 5), e.Value);
                fields++;
            }
            Assert.Equal(29, fields);
        }
    }
}
