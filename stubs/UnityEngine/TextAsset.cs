// Stand-in for Unity's engine (UnityEngine.TextAsset): the text of a file loaded from Resources.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data;

		public TextAsset(byte[] data)
		{
			this.data = data;
		}

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(data); }
		}

		public byte[] bytes
		{
			get { return data; }
		}
	}
}
