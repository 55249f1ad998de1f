/*
 * Logs each exception a Web API action throws, with its stack trace, as fatal through the shared
 * runner logger.
 */
using System.Web.Http.Filters;

namespace Evvovik.Framework.AppDomain
{
    class ApiExceptionFilterAttribute : ExceptionFilterAttribute
    {
        public override void OnException(HttpActionExecutedContext actionExecutedContext)
        {
            AppDomainRunner.Logger.Fatal(actionExecutedContext.Exception.ToString());
        }
    }
}
