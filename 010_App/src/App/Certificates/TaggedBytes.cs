namespace App.Certificates
{
	/// <summary>
	/// Clone is shallow, so the clone shares the data array with the original.
	/// Not sealed: its public wrapper tests it for IDisposable and IDescriptiveProps.
	/// </summary>
	internal class TaggedBytes : CloneableConstants
	{
		private string name = "";
		private byte[] data = new byte[0];
		private bool isMarked = false;

		public TaggedBytes(string name, byte[] data, bool isMarked)
		{
            this.name = name;
            this.data = data;
			this.isMarked = isMarked;
	    }

        public string GetName()
        {
            return this.name;
        }

        public byte[] GetData()
        {
            return data;
        }

        /// <summary>
        /// Charset of the extension's text form; an extension has no session, so this is the
        /// platform default.
        /// </summary>
        public string GetCharset()
        {
            return System.Text.Encoding.Default.WebName;
        }

        public bool GetIsMarked()
        {
            return isMarked;
        }

        public void SetData(byte[] value)
        {
            // Unlike the constructor, this stores the result of ByteSegments.kt rather than the
            // array passed in.
            data = ByteSegments.kt(value);
        }

		public override object Clone()
		{
			return MemberwiseClone();
		}
	}
}
