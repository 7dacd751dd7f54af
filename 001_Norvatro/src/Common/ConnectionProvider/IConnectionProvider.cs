using Norvatro.Data;

namespace Norvatro.Common.ConnectionProvider
{
	/// <summary>
	/// Summary description for IConnectionProvider.
	/// </summary>
	public interface IConnectionProvider
	{
        IDataSource DataSource { get;}
	}
}
