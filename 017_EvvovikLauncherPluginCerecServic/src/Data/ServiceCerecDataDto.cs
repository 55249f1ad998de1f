/*
 * Carries patient and case data for a request. Company and ProductName are preset to fixed
 * defaults, which callers may overwrite.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Evvovik.Launcher.Plugin.CerecService.Data
{
    public class ServiceCerecDataDto
    {
        public ServiceCerecDataDto()
        {
            // DefaultValue attributes do not assign values by themselves, so the constructor sets
            // the same defaults explicitly.
            Company = "dol3d";
            ProductName = "CerecOrtho";
        }

        [Required]
        public string Firstname { get; set; }

        [Required]
        public string Lastname { get; set; }

        [Required]
        public string Birthday { get; set; }

        [Required]
        public string Id { get; set; }

        [DefaultValue("dol3d")]
        public string Company { get; set; }

        [DefaultValue("CerecOrtho")]
        public string ProductName { get; set; }

        public string Mode { get; set; }

        public string Dentist { get; set; }

        public string Technician { get; set; }

        public string Clinician { get; set; }

        #region Overrides
        public override string ToString()
        {
            // Prints only Id, Company and ProductName; the names and the birthday are left out.
            return string.Format("Id = {0}, Company = {1}, ProductName = {2}",Id,Company,ProductName);
        }
        #endregion
    }
}
