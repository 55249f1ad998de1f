/*
 * Exposes HTTP GET endpoints that describe and control the framework held by the Domain singleton.
 * The root action returns a descriptor whose embedded entries link to the start, stop, restart and
 * update actions, each built from the request's own URI. Each control action first answers 403 to
 * non-local requests, then calls Start, Stop or Update on Domain.Instance(). A false result from
 * Start or Update becomes 405.
 */
namespace Evvovik.Framework
{
    using System;
    using Data;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Http;
    using System.Reflection;
    using System.Web.Http;

    [RoutePrefix("")]
    public class FrameworkController : ApiController
    {
        [Route("")] [HttpGet] public object Get()
        {
            Domain.Instance().Logger.Trace("Get");

            var selfUrl = Request.RequestUri.AbsoluteUri + "/";
            var serviceRegisterDto = new ServiceRegisterDto
            {
                Name = "FrameworkController",
                Description = "FrameworkController can start / stop / update and restart",
                Version = Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                Links = new LinkDto { Self = new Link(selfUrl) },
                Embedded = new EmbeddedDto { Services = new List<ServiceRegisterDto>() },
            };

            serviceRegisterDto.Embedded.Services.Add(new ServiceRegisterDto { Name = "start", Description = "start framework", Links = new LinkDto { Self = new Link(selfUrl + "start/") } });
            serviceRegisterDto.Embedded.Services.Add(new ServiceRegisterDto { Name = "stop", Description = "stop framework", Links = new LinkDto { Self = new Link(selfUrl + "stop/") } });
            serviceRegisterDto.Embedded.Services.Add(new ServiceRegisterDto { Name = "restart", Description = "restart framework", Links = new LinkDto { Self = new Link(selfUrl + "restart/") } });
            serviceRegisterDto.Embedded.Services.Add(new ServiceRegisterDto { Name = "update", Description = "update framework", Links = new LinkDto { Self = new Link(selfUrl + "update/") } });

            return serviceRegisterDto;
        }

        [Route("start")] [HttpGet] public IHttpActionResult Start()
        {
            if (!Request.IsLocal())
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            // A local request whose Referrer URI contains "swagger" gets 405 without Start being
            // called.
            if (Request.Headers.Referrer != null && Request.Headers.Referrer.AbsoluteUri.Contains("swagger"))
            {
                return StatusCode(HttpStatusCode.MethodNotAllowed);
            }

            var started = Domain.Instance().Start();
            if (started)
            {
                return Ok();
            }
            // Reached when Domain.Start returns false.
            return StatusCode(HttpStatusCode.MethodNotAllowed);
        }

        [Route("stop")] [HttpGet] public IHttpActionResult Stop()
        {
            if (!Request.IsLocal())
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            Domain.Instance().Stop();
            // Answers 200 whatever Stop did, since no result from it is read.
            return Ok();
        }

        [Route("update")] [HttpGet] public IHttpActionResult Update()
        {
            if (!Request.IsLocal())
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            var updated = Domain.Instance().Update();
            if (updated)
            {
                return Ok();
            }

            return StatusCode(HttpStatusCode.MethodNotAllowed);
        }

        [Route("restart")] [HttpGet] public IHttpActionResult Restart()
        {
            if (!Request.IsLocal())
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            // Unlike Start, this action has no Referrer check.
            Domain.Instance().Logger.Trace("Restart");

            // Stop runs before Start, and the status depends only on what Start returns.
            Domain.Instance().Stop();
            var started = Domain.Instance().Start();
            if (started)
            {
                return Ok();
            }

            return StatusCode(HttpStatusCode.MethodNotAllowed);
        }
    }
}
