using System;
using System.IO;
using Xunit;
public class ScratchDump
{
	[Fact]
	public void Dump()
	{
		var sw = new StringWriter();
		foreach(TweenEase.eFunction f in Enum.GetValues(typeof(TweenEase.eFunction)))
		{
			var e = new TweenEase(f);
			sw.Write(f.ToString().PadRight(14));
			foreach(float t in new[]{0f,.25f,.5f,.75f,1f}) sw.Write(" " + e.Percent(t*2, 2).ToString("F4"));
			sw.WriteLine();
		}
		File.WriteAllText("/tmp/ease.txt", sw.ToString());
	}
}
