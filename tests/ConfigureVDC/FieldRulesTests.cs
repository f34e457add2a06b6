using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using ConfigureVDC;
using Xunit;

namespace Tests.ConfigureVDC
{
    // The rules the configuration window rests on: each field type of FieldsInVDCConfig.xml (built by
    // FieldHandler, as the window builds its tabs) accepts or refuses a typed value.
    public class FieldRulesTests
    {
        private static BaseField Field(string type, string extra = "")
        {
            var doc = new XmlDocument();
            // The extra attributes go into the Field element exactly as written. The key is always
            // K.
            doc.LoadXml("<Field key=\"K\" type=\"" + type + "\" " + extra + " />");
            return FieldHandler.GetField(doc.DocumentElement);
        }

        /// <summary>
        /// POSITIVE accepts 0. MACRANGE takes comma-separated "start-end" pairs in any letter case;
        /// the start must not be above the end, a single address or a trailing comma is refused,
        /// and a start equal to the end is accepted. CHOICE matches possibleValues, never
        /// possibleNames. MULTICHOICE needs every comma-separated item to be one of possibleValues.
        /// </summary>
        [Theory]
        [InlineData("INT", "", "-5", true)]
        [InlineData("INT", "", "1.5", false)]
        [InlineData("POSITIVE", "", "0", true)]
        [InlineData("POSITIVE", "", "-1", false)]
        [InlineData("POSITIVE", "", "ten", false)]
        [InlineData("MACRANGE", "", "00:1a:4a:16:01:51-00:1a:4a:16:01:e6,00:1A:4A:16:02:00-00:1A:4A:16:02:00", true)]
        [InlineData("MACRANGE", "", "00:1a:4a:16:01:e6-00:1a:4a:16:01:51", false)]
        [InlineData("MACRANGE", "", "00:1a:4a:16:01:51", false)]
        [InlineData("MACRANGE", "", "00:1a:4a:16:01:5-00:1a:4a:16:01:e6", false)]
        [InlineData("MACRANGE", "", "00:1a:4a:16:01:51-00:1a:4a:16:01:e6,", false)]
        [InlineData("CHOICE", "possibleValues=\"SQLServer;Postgres\"", "Postgres", true)]
        [InlineData("CHOICE", "possibleValues=\"SQLServer;Postgres\"", "Oracle", false)]
        [InlineData("CHOICE", "possibleValues=\"a;b\" possibleNames=\"A;B\"", "A", false)]
        [InlineData("MULTICHOICE", "possibleValues=\"1;2;4\"", "1,4", true)]
        [InlineData("MULTICHOICE", "possibleValues=\"1;2;4\"", "1,3", false)]
        [InlineData("STRING", "", "", true)]
        [InlineData("PASSWORD", "", "any ;= text", true)]
        public void EachFieldTypeAcceptsAndRefusesByItsRule(string type, string extra, string value, bool accepted)
        {
            string error;
            Assert.Equal(accepted, Field(type, extra).IsNewValueValid(value, out error));
            // The error text is empty exactly when the value is accepted.
            Assert.Equal(accepted, error == string.Empty);
        }

        [Fact]
        public void ShippedFieldsXmlNamesKnownOptionsWithKnownTypes()
        {
            var doc = new XmlDocument();
            doc.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FieldsInVDCConfig.xml"));
            Assert.Equal("general", doc.DocumentElement.Attributes["current"].Value);
            var fields = doc.SelectNodes("/Versions/Version/Fields/FieldGroup/Field").Cast<XmlNode>().Select(FieldHandler.GetField).ToList();
            Assert.NotEmpty(fields);
            // Every key in the shipped file must be a member of ConfigValues. A failure names the
            // key.
            Assert.All(fields, f => Assert.True(Enum.IsDefined(typeof(global::VdcUtils.ConfigValues), f.Key), f.Key));
        }
    }

    // The window's field control (UCField): a typed value is checked when the box is left; a refused
    // one is marked and the field keeps its last accepted value. Needs an X display (Xvfb).
    [Collection("WinForms")]
    public class FieldControlTests
    {
        private static void Type(UCField control, string text)
        {
            var box = control.Controls.OfType<TextBox>().Single();
            box.Text = text;
            // Setting Text does not check the value. OnLeave is protected, so it is called through
            // reflection, the way leaving the box would call it.
            typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void RefusedValueIsMarkedAndAcceptedValueIsTaken()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Field key=\"vdsTimeout\" type=\"POSITIVE\" displayName=\"Host Timeout\" />");
            using (var control = new UCField { FieldData = FieldHandler.GetField(doc.DocumentElement) })
            {
                // The initial value does not count as a change.
                control.SetInitialValue("180");

                // A refused value is marked but not stored: Value stays 180 and IsChanged stays
                // false.
                Type(control, "-5");
                Assert.True(control.HasError);
                Assert.Equal("180", control.FieldData.Value);
                Assert.False(control.FieldData.IsChanged);

                Type(control, "240");
                Assert.False(control.HasError);
                Assert.Equal("240", control.FieldData.Value);
                Assert.True(control.FieldData.IsChanged);
            }
        }
    }
}
