<%@ Page Language="C#" %>
<%@ Register TagPrefix="qs" Namespace="QuaneniaSoftware.CodeHighlighter" Assembly="QuaneniaSoftware.CodeHighlighter" %>
<html>
<head>
  <title>CodeHighlighter example</title>
  <style type="text/css">.cHlSrc { font-family: monospace; white-space: pre; }</style>
</head>
<body>
  <h1>C# with the CSharp language</h1>
  <qs:CodeHighlighter id="HighlightedCode" runat="server" LanguageKey="CSharp">#region Example
using System;

/* Greets the world
   and everyone in it. */
public class Hello
{
	public static void Main()
	{
		// Say hello
		if (DateTime.Now.Hour &lt; 12 &amp;&amp; true)
			Console.WriteLine("Good morning, \"world\"");
		return;
	}
}
#endregion</qs:CodeHighlighter>

  <h1>Plain text, with no language key</h1>
  <qs:CodeHighlighter id="PlainText" runat="server">Plain &lt;b&gt;text&lt;/b&gt; &amp; more</qs:CodeHighlighter>
</body>
</html>
