using System;

namespace BLL
{
    // Base class of the library's query classes (AldeRia.ldclasslibrary, financialstatement.financestmt)
    public class BllDisposable : IDisposable
    {
        public BllDisposable()
        {
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
