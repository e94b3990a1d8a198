using System;

namespace WelreVan.VCC.CustomProtocolChannel.Concurrent.Asynchronous
{
    /// <summary>
    /// This class extends the BaseAsyncResult to provide additioanl capabilities to handle async pattern
    /// </summary>
    /// <typeparam name="TResult"></typeparam>
    public class GenericAsyncResult<TResult> : BaseAsyncResult
    {
        /// <summary>
        /// Holds default(TResult) until SetAsCompleted stores a result.
        /// </summary>
        private TResult opResult = default(TResult);

        /// <summary>
        /// Constructor of the object BaseAsyncResult wrapper
        /// </summary>
        /// <param name="asyncCallback"></param>
        /// <param name="state"></param>
        public GenericAsyncResult(AsyncCallback asyncCallback, Object state) : base(asyncCallback,state)
        {

        }

        /// <summary>
        /// This is an overloaded method for the base class that  provides an additional overload that provides the
        /// result of operation being executed asynchrnously.
        /// </summary>
        /// <param name="result">Result of the op being executed the client code is passed here</param>
        /// <param name="completedSynchronously">flag that is true when base class operation was executed synchronously</param>
        public void SetAsCompleted(TResult result, bool completedSynchronously)
        {
            //result value is set here
            opResult = result;
            // opResult is assigned before the base call, so it is already in place when the base
            // class reports completion.
            base.SetAsCompleted(null, completedSynchronously);
        }


        /// <summary>
        /// In addition to the base class method EndInvoke, this method returns the result of the async method 
        /// if the client holds onto the AsyncCallback object.
        /// </summary>
        /// <returns></returns>
        public TResult EndInvoke()
        {
         
           
             // The base EndInvoke runs first, and opResult is returned only after it returns. Any
             // exception it throws propagates instead of a result.
             base.EndInvoke();
            // return the result of te asynchronous operation is returned here
            return opResult;
        }

              
    }
}
