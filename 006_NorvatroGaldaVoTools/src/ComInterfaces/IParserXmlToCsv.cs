/*
 * Declares the COM contract through which callers request one XML-to-CSV file conversion.
 */
using System;
using System.Runtime.InteropServices;

namespace Norvatro.GaldaVo.Tools.ComInterfaces
{
    [Guid("32BB80F6-A670-402b-9E03-7E2AC19D8EE2")]
	public interface IParserXmlToCsv
	{
        void WriteXmlToCsv(string xmlFileName, string cvsFileName);
	}
}
