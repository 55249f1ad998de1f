/*
 * Serves and changes the display name kept in SessionData. On a non-server instance, a
 * construction before the first successful load sets "Launcher 1" and then replaces it with the
 * first stored row. A PUT writes the name to the database, updates SessionData and then pushes the
 * name to this instance's controller record. Server instances never read the database here.
 */
using System;
using System.Linq;
using System.Web.Http;
using Evvovik.Framework.Plugin;
using Evvovik.Plugin.System.Database;

namespace Evvovik.Plugin.System
{
    public class DisplayNameDto
    {
        public string DisplayName { get; set; }
    }

    [RoutePrefix("api")]
    public class SystemDisplayNameController : WebServiceBaseController
    {
        private const string Route = "system";
        /// <summary>
        /// Static, so it is shared by all controller instances. It is set only after a successful
        /// database read, so a failed read is retried on the next construction.
        /// </summary>
        private static bool _isLoaded;

        public SystemDisplayNameController()
            : base(false)
        {
            if (_isLoaded)
                return;

            if (SessionData.IsServer)
                return;

            // Acts as the default that stays in place when the table is empty or the read fails.
            SessionData.DisplayName = "Launcher 1";

            LoadConfig();
        }

        protected sealed override void LoadConfig()
        {
            if (_isLoaded)
                return;

            var type = GetType();
            Name = type.Name;
            VersionNumber = AssemblyVersion(type);

            if (SessionData.IsServer)
                return;

            try
            {
                using (var entities = new SystemControllerEntities())
                {
                    var name = entities.Displayname.FirstOrDefault();
                    if (name != null)
                    {
                        SessionData.DisplayName = name.Name;
                    }
                }
                // Also set when the table is empty, so an empty table is not queried again.
                _isLoaded = true;
            }
            catch (Exception ex)
            {
                WebApiHelper.Logger.Fatal(ex);
            }
        }

        [Route(Route + "/displayname")]
        [HttpGet]
        public DisplayNameDto GetDisplayname()
        {
            var displayName = new DisplayNameDto { DisplayName = SessionData.DisplayName };
            return displayName;
        }

        [HttpPut]
        [Route(Route + "/displayname")]
        public IHttpActionResult SaveDisplayname(DisplayNameDto model)
        {
            // An unchanged name returns 200 without touching the database or the server record.
            if (SessionData.DisplayName.Equals(model.DisplayName))
                return Ok();

            // Returns 400 when the name is null or empty or the database save threw.
            if (!SaveDisplayname(model.DisplayName))
                return BadRequest();

            // Runs only after the local save succeeded, so the server record never gets a name
            // that was not stored.
            SetDisplayNameToServer(model.DisplayName);

            return Ok();
        }

        /// <summary>
        /// Keeps a single row: it updates the first row, or inserts one when the table is empty. It
        /// returns true only after SaveChanges succeeds, and exceptions are logged and reported as
        /// false.
        /// </summary>
        private bool SaveDisplayname(string name)
        {
            var saved = false;
            try
            {
                if (string.IsNullOrEmpty(name))
                    return false;

                using (var entities = new SystemControllerEntities())
                {
                    var entity = entities.Displayname.FirstOrDefault();

                    if (entity == null)
                    {
                        entity = new Displayname
                        {
                            Name = name,
                        };
                        // Setting the entry state attaches the new entity as an insert without
                        // calling Add.
                        entities.Entry(entity).State = global::System.Data.Entity.EntityState.Added;
                    }
                    else
                    {
                        entity.Name = name;
                        entities.Entry(entity).State = global::System.Data.Entity.EntityState.Modified;
                    }
                    entities.SaveChanges();
                    // SessionData changes only after the database write succeeded.
                    SessionData.DisplayName = name;
                    saved = true;
                }
            }
            catch (Exception ex)
            {
                WebApiHelper.Logger.Fatal(ex);
            }
            return saved;
        }


        /// <summary>
        /// Looks up the controller record through the base class's Guid and, when one exists,
        /// stores the name with UpdateController. Nothing happens when none is found.
        /// </summary>
        private void SetDisplayNameToServer(string name)
        {
            var id = Guid;
            var controller = GetService(id);
            if (controller == null)
                return;

            controller.DisplayName = name;
            UpdateController(controller);
        }
    }
}
