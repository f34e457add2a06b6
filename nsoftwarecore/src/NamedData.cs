/*
 * Holds a name paired with a byte array, readable through getters and cloneable.
 */
using System;
using System.Timers;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Drawing.Design;

namespace nsoftware.core
{
    	internal class NamedData : System.ICloneable {
        private string name = "";
        private byte[] data = new byte[0];
        public NamedData(string name, byte[] data) {
            this.name = name;
            this.data = data;
        }
        public string GetName() {
            return name;
        }
        public byte[] GetData() {
            return data;
        }
        /// <summary>
        /// MemberwiseClone makes a shallow copy, so original and clone share one byte array.
        /// </summary>
        public object Clone() {
            return MemberwiseClone();
        }
    }}
