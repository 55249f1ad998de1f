/*
 * Models an order as a change-notifying Entity: purchaser and contractor companies, patient,
 * restorations, files, comments, image catalogs, dates, state and upload info. Most setters pass
 * the new value and the property's name to the base setProperty. The StateChangeUser*,
 * StateChangeDate and PatientInternalId auto-properties bypass it. The constructor creates the
 * lists and the upload info, and it forwards any change inside that upload info as a change of
 * OrderUploadInfo. Display helpers fill resource templates from PortalClientResourceManager to
 * give full names and a remaining-time or delay text from ReturnDate, ReturnTimeIsMandatory and
 * State. ToString builds a pipe-separated log line that ends with the base entity's text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model.Enum;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;

namespace Evvovik.PortalClient.Domain.Model
{
    public class Order : Entity
    {
        #region Private Member

		// Init with string.Empty for WebSerialization!
        private string abstractRestorationString = string.Empty;
        private List<File> additionalFiles;
        /// <summary>
        /// Unlike the other list fields, this one is not created in the constructor, so
        /// AdditionalOrderInformationEntries stays null until a caller assigns it; it is also left
        /// out of ToString.
        /// </summary>
        private List<AdditionalOrderInformationEntry> additionalOrderInformationEntries;
        private string creatingUserName = string.Empty;
        private string creatingUserFirstName = string.Empty;
        private string creatingUserLastName = string.Empty;
        private string creatingUserTitle = string.Empty;
        private File dentalCaseFile;
        private Company purchaser;
        private string infiniDentOrderId = string.Empty;
        private string instruction = string.Empty;
        private Company contractor;
        private List<OrderComment> orderComments;
        private DateTime? orderDate;
        private long orderNumber;
        private Guid? originalOrderUid;
        private string originalPurchaser = string.Empty;
        private string patientName = string.Empty;
        private Patient patient;
        private List<Restoration> restorations;
        private DateTime? returnDate;
        /// <summary>
        /// Selects the mode of CreateRemainingTime: exact time span when true, whole calendar days
        /// when false.
        /// </summary>
        private bool returnTimeIsMandatory;
        /// <summary>
        /// Besides being a plain property, the state gates the overdue texts in
        /// CreateRemainingTime, which appear only for Ordered or InCart.
        /// </summary>
        private OrderState state;
        private string followUpOrderNumberString = string.Empty;
        private OrderUploadInfo orderUploadInfo;
        private bool isDentalCasefileArchived;
        private List<ImageCatalog> imageCatalogs;
        private Guid preselectedExternalFavoriteLabId = Guid.Empty;
        /// <summary>
        /// These two start null, unlike the string fields above that start as string.Empty.
        /// </summary>
        private string applicationUserName;
        private string applicationUserId;

        #endregion


        #region Constructors
        /// <summary>
        /// Creates the four lists and the upload info, so a fresh order can be filled with Add
        /// calls and logged by ToString without null checks.
        /// </summary>
        public Order()
            : base()
        {
            additionalFiles = new List<File>();
            orderComments = new List<OrderComment>();
            restorations = new List<Restoration>();
            orderUploadInfo = new OrderUploadInfo();
            // The handler is attached to this instance only, and it must come after the assignment
            // above because subscribing needs the object to exist.
            orderUploadInfo.PropertyChanged += orderUploadInfo_PropertyChanged;
            imageCatalogs = new List<ImageCatalog>();
        }

	
        #endregion

        #region Events
        /// <summary>
        /// Discards e.PropertyName and reports every change inside the upload info through the base
        /// onPropertyChanged under the single name OrderUploadInfo. Listeners on the order
        /// therefore see any nested change as one property change.
        /// </summary>
        void orderUploadInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.onPropertyChanged(string.Empty, "OrderUploadInfo");
        }

        #endregion

        #region Public Properties

        public string AbstractRestorationString { get { return abstractRestorationString; } set { setProperty(ref abstractRestorationString, value, "AbstractRestorationString"); } }

        /// <summary>
        /// The list of additional files
        /// </summary>
        public List<File> AdditionalFiles { get { return additionalFiles; } set { setProperty(ref additionalFiles, value, "AdditionalFiles"); } }

        /// <summary>
        /// The list of additional order information entries
        /// </summary>
        public virtual List<AdditionalOrderInformationEntry> AdditionalOrderInformationEntries { get { return additionalOrderInformationEntries; } set { setProperty(ref additionalOrderInformationEntries, value, "AdditionalOrderInformationEntries"); } }

        /// <summary>
        /// Creating user Name
        /// </summary>
        public string CreatingUserName { get { return creatingUserName; } set { setProperty(ref creatingUserName, value, "CreatingUserName"); } }

        /// <summary>
        /// Creating user first name
        /// </summary>
        public string CreatingUserFirstName { get { return creatingUserFirstName; } set { setProperty(ref creatingUserFirstName, value, "CreatingUserFirstName"); } }

        /// <summary>
        /// Creating user last name
        /// </summary>
        public string CreatingUserLastName { get { return creatingUserLastName; } set { setProperty(ref creatingUserLastName, value, "CreatingUserLastName"); } }

        /// <summary>
        /// Creating user title
        /// </summary>
        public string CreatingUserTitle { get { return creatingUserTitle; } set { setProperty(ref creatingUserTitle, value, "CreatingUserTitle"); } }
       
        
        /// <summary>
        /// State ChangeUser First Name
        /// </summary>
        public string StateChangeUserFirstName { get; set; }
        /// <summary>
        /// State ChangeUser Last Name
        /// </summary>
        public string StateChangeUserLastName { get; set; }
        /// <summary>
        /// State ChangeUser Title
        /// </summary>
        public string StateChangeUserTitle { get; set; }

        /// <summary>
        /// Patient name
        /// </summary>
        public string PatientName { get { return patientName; } set { setProperty(ref patientName, value, "PatientName"); } }

        /// <summary>
        /// Patient Request Id
        /// </summary>
        public string PatientInternalId { get; set; }

        /// <summary>
        /// The dental case file
        /// </summary>
        public File DentalCaseFile { get { return dentalCaseFile; } set { setProperty(ref dentalCaseFile, value, "DentalCaseFile"); } }

        /// <summary>
        /// purchaser
        /// </summary>
        public Company Purchaser { get { return purchaser; } set { setProperty(ref purchaser, value, "Purchaser"); } }

        /// <summary>
        /// InfiniDentOrderId
        /// </summary>
        public string InfiniDentOrderId
        {
            get
            {
                return infiniDentOrderId;
            }
            set
            {
                setProperty(ref infiniDentOrderId, value, "InfiniDentOrderId");
            }
        }

        /// <summary>
        /// order instruction
        /// </summary>
        public string Instruction { get { return instruction; } set { setProperty(ref instruction, value, "Instruction"); } }

        /// <summary>
        /// The contractor
        /// </summary>
        public Company Contractor { get { return contractor; } set { setProperty(ref contractor, value, "Contractor"); } }

        /// <summary>
        /// The order comments
        /// </summary>
        public List<OrderComment> OrderComments { get { return orderComments; } set { setProperty(ref orderComments, value, "OrderComments"); } }

        /// <summary>
        /// The order creation date
        /// </summary>
        public Nullable<DateTime> OrderDate { get { return orderDate; } set { setProperty(ref orderDate, value, "OrderDate"); } }

        /// <summary>
        /// State change time
        /// </summary>
        public Nullable<DateTime> StateChangeDate { get; set; }

        /// <summary>
        /// The order number
        /// </summary>
        public long OrderNumber { get { return orderNumber; } set { setProperty(ref orderNumber, value, "OrderNumber"); } }

        /// <summary>
        /// The original order uid
        /// Used for copy and edit function
        /// </summary>
        public Guid? OriginalOrderUid { get { return originalOrderUid; } set { setProperty(ref originalOrderUid, value, "OriginalOrderUid"); } }

        /// <summary>
        /// Original purchaser
        /// </summary>
        public string OriginalPurchaser { get { return originalPurchaser; } set { setProperty(ref originalPurchaser, value, "OriginalPurchaser"); } }
        
        /// <summary>
        /// The patient
        /// </summary>
        public Patient Patient { get { return patient; } set { setProperty(ref patient, value, "Patient"); } }

        /// <summary>
        /// The restorations
        /// </summary>
        public List<Restoration> Restorations { get { return restorations; } set { setProperty(ref restorations, value, "Restorations"); } }

        /// <summary>
        /// The return date
        /// </summary>
        public Nullable<DateTime> ReturnDate { get { return returnDate; } set { setProperty(ref returnDate, value, "ReturnDate"); } }

        /// <summary>
        /// Is true if the return date is a date and a time
        /// </summary>
        public bool ReturnTimeIsMandatory { get { return returnTimeIsMandatory; } set { setProperty(ref returnTimeIsMandatory, value, "ReturnTimeIsMandatory"); } }

        /// <summary>
        /// The state
        /// </summary>
        public OrderState State { get { return state; } set { setProperty(ref state, value, "State"); } }

        /// <summary>
        /// Order Upload Info
        /// </summary>
        public OrderUploadInfo OrderUploadInfo
        {
            get { return orderUploadInfo; }
            // Assigns the field directly, bypassing setProperty, so replacing the upload info
            // raises no change here, and the constructor's subscription is not moved to the new
            // instance.
            set { orderUploadInfo = value; }
        }

        /// <summary>
        /// Is Dental Casefile Archived
        /// </summary>
        public bool IsDentalCasefileArchived
        {
            get { return isDentalCasefileArchived; }
            set { setProperty(ref isDentalCasefileArchived, value, "IsDentalCasefileArchived"); }
        }

        /// <summary>
        /// text field of follow-up order number
        /// </summary>
        public string FollowUpOrderNumberString
        {
            get
            {
                return this.followUpOrderNumberString;
            }
            set
            {
                setProperty(ref this.followUpOrderNumberString, value, "FollowUpOrderNumberString");
            }
        }

        /// <summary>
        /// Id of the preselected external favorite lab 
        /// if this is a replicated order
        /// </summary>
        public Guid PreselectedExternalFavoriteLabId
        {
            get
            {
                return this.preselectedExternalFavoriteLabId;
            }
            set
            {
                setProperty(ref this.preselectedExternalFavoriteLabId, value, "PreselectedExternalFavoriteLabId");
            }
        }

        /// <summary>
        /// List of ImageCatalogs 
        /// </summary>
        public List<ImageCatalog> ImageCatalogs
        {
            get { return imageCatalogs; }
            set { setProperty(ref imageCatalogs, value, "ImageCatalogs"); }
        }

        /// <summary>
        /// tracking of User who created the order
        /// </summary>
        public string ApplicationUserName
        {
            get { return applicationUserName; }
            set { setProperty(ref applicationUserName, value, "ApplicationUserName"); }
        }

        /// <summary>
        /// tracking of User who created the order
        /// </summary>
        public string ApplicationUserId
        {
            get { return applicationUserId; }
            set { setProperty(ref applicationUserId, value, "ApplicationUserId"); }
        }

        /// <summary>
        /// State ChangeUser Full Name
        /// </summary>
        public string StateChangeUserFullName
        {
            get
            {
                // The three StateChangeUser parts are auto-properties that start null;
                // string.Replace with a null replacement removes the placeholder, so unset parts
                // simply drop out of the text.
                return this.generateFullName(this.StateChangeUserFirstName, this.StateChangeUserLastName, this.StateChangeUserTitle);
            }
        }

        /// <summary>
        /// Creating user full name
        /// </summary>
        public string CreatingUserFullName
        {
            get
            {
                // These parts start as string.Empty, so an unset creating user yields the template
                // with its placeholders blanked rather than left in.
                return this.generateFullName(CreatingUserFirstName, CreatingUserLastName, CreatingUserTitle);
            }
        }

        /// <summary>
        /// Fetches the FullNameWithTitle template on each call and replaces the {FIRSTNAME},
        /// {LASTNAME} and {TITLE} placeholders in turn. Order and separators come from the
        /// template, so the layout is set in the resources, not here.
        /// </summary>
        private string generateFullName(string firstName, string lastName, string title)
        {
            string name = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.FullNameWithTitle);
            name = name.Replace("{FIRSTNAME}", firstName);
            name = name.Replace("{LASTNAME}", lastName);
            name = name.Replace("{TITLE}", title);
            return name;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Turns the distance between now and ReturnDate into a resource text: days, hours or
        /// minutes left, or, for orders in Ordered or InCart state, how long they are overdue. The
        /// unit shown depends on how far away the deadline is. Any case that matches no branch
        /// leaves the result empty.
        /// </summary>
        public string CreateRemainingTime()
        {
            // No return date means no text at all, whatever the state.
            if (!ReturnDate.HasValue)
            {
                return System.String.Empty;
            }

            DateTime stopDate = ReturnDate.Value;
            // Local current time, read once so every branch below works from the same instant.
            DateTime startDate = DateTime.Now;
            string remainingTimeString = System.String.Empty;

            // For a date-only deadline both ends are cut to midnight so the span counts calendar
            // days. At 23:00, a return date of the next day gives exactly 1 day, not 0 days and 1
            // hour.
            if (!ReturnTimeIsMandatory)
            {
                startDate = startDate.Date;
                stopDate = stopDate.Date;
            }

            // Days, Hours and Minutes of a TimeSpan are truncated toward zero and share the sign
            // of the whole span, which the branches below rely on. For example, 1 h 30 min overdue
            // gives Days 0, Hours -1, Minutes -30.
            TimeSpan remainingTime = stopDate - startDate;

            if (ReturnTimeIsMandatory)
            {
                // Two days or more show only the day count; hours and minutes are dropped.
                if (remainingTime.Days >= 2)
                {
                    remainingTimeString = System.String.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.DaysRemain), remainingTime.Days);
                }
                else if (remainingTime.Days == 1)
                {
                    // Here Hours is the part beyond the first full day, so 1 day 5 h left passes 5
                    // to DayAndHoursRemain.
                    if (remainingTime.Hours > 1)
                    {
                        remainingTimeString = System.String.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.DayAndHoursRemain), remainingTime.Hours);
                    }
                    else if (remainingTime.Hours == 1)
                    {
                        remainingTimeString = System.String.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.DayAndHourRemain), remainingTime.Hours);
                    }
                    else if (remainingTime.Hours < 1)
                    {
                        // Days is 1 and the span is positive, so Hours can only be 0 here and the
                        // value is 24: 1 day 0 h 40 min left is shown as 24 hours.
                        remainingTimeString = System.String.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.HoursRemain), remainingTime.Hours + (remainingTime.Days * 24));
                    }
                }
                else if (remainingTime.Days == 0)
                {
                    // Less than a day left; from 4 hours upward only whole hours are shown.
                    if (remainingTime.Hours >= 4)
                    {
                        remainingTimeString = System.String.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.HoursRemain), remainingTime.Hours);
                    }
                    else if (remainingTime.Hours >= 2)
                    {
                        // With 2 or 3 hours left the minutes are added; exactly 0 minutes falls
                        // back to the hours-only text.
                        if (remainingTime.Minutes >= 2)
                        {
                            remainingTimeString = System.String.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.HourAndMinutesRemain), remainingTime.Hours, remainingTime.Minutes);
                        }
                        else if (remainingTime.Minutes == 1)
                        {
                            remainingTimeString = System.String.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.HourAndMinuteRemain), remainingTime.Hours, remainingTime.Minutes);
                        }
                        else
                        {
                            // Exactly 2 or 3 whole hours left.
                            remainingTimeString = System.String.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.HoursRemain), remainingTime.Hours);
                        }
                    }
                    else if (remainingTime.Hours >= 0)
                    {
                        // Covers everything from just under 2 hours left to just under an hour
                        // overdue, since a span overdue by less than an hour still has Hours 0.
                        // The total in minutes is used: 1 h 25 min left gives 85, and 45 min
                        // overdue gives -45.
                        int minutes = remainingTime.Minutes + (remainingTime.Hours * 60);
                        if (minutes >= 2)
                        {
                            remainingTimeString = System.String.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.MinutesRemain), minutes);
                        }
                        else if (minutes == 1)
                        {
                            // Exactly one minute left uses a fixed text with no count.
                            remainingTimeString = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.MinuteRemains);
                        }
                        else if (this.State == OrderState.Ordered || this.State == OrderState.InCart)
                        {
                            // Delay texts are made only for Ordered or InCart orders. A total of 0
                            // minutes, that is less than a minute either way, leaves the result
                            // empty.
                            if (minutes == -1)
                            {
                                remainingTimeString = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.MinuteDelayed);
                            }
                            else if (minutes <= -2)
                            {
                                // Negated so the template receives a positive count: -45 becomes
                                // 45.
                                remainingTimeString = System.String.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.MinutesDelayed), -minutes);
                            }
                        }
                    }
                    else if (this.State == OrderState.Ordered || this.State == OrderState.InCart)
                    {
                        // Hours below 0 with Days 0 means 1 to 23 hours overdue, and Minutes is
                        // then 0 or negative. For example, 1 h 30 min overdue has Hours -1 and
                        // Minutes -30 and reaches HourAndMinutesDelayed with 30.
                        if (remainingTime.Hours == -1)
                        {
                            if (remainingTime.Minutes == 0)
                            {
                                remainingTimeString = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.HourDelayed);
                            }
                            else if (remainingTime.Minutes == -1)
                            {
                                remainingTimeString = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.HourAndMinuteDelayed);
                            }
                            else if (remainingTime.Minutes < -1)
                            {
                                remainingTimeString = System.String.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.HourAndMinutesDelayed), -remainingTime.Minutes);
                            }
                        }
                        else if (remainingTime.Hours <= -2)
                        {
                            // Two or more hours overdue: 0 minutes shows hours only, -1 minute
                            // uses the singular minute text, and anything lower passes both counts
                            // negated.
                            if (remainingTime.Minutes == 0)
                            {
                                remainingTimeString = System.String.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.HoursDelayed), -remainingTime.Hours);
                            }
                            else if (remainingTime.Minutes == -1)
                            {
                                remainingTimeString = System.String.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.HoursAndMinuteDelayed), -remainingTime.Hours);
                            }
                            else if (remainingTime.Minutes < -1)
                            {
                                remainingTimeString = System.String.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.HoursAndMinutesDelayed), -remainingTime.Hours, -remainingTime.Minutes);
                            }
                        }
                    }
                }
                else if (this.State == OrderState.Ordered || this.State == OrderState.InCart)
                {
                    // A full day or more overdue, again only for Ordered or InCart orders; other
                    // states get an empty text.
                    if (remainingTime.Days == -1)
                    {
                        if (remainingTime.Hours == 0)
                        {
                            remainingTimeString = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.DayDelayed);
                        }
                        else if (remainingTime.Hours == -1)
                        {
                            remainingTimeString = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.DayAndHourDelayed);
                        }
                        else if (remainingTime.Hours <= -1)
                        {
                            // Hours -1 was matched above, so this receives -2 to -23: 1 day 5 h
                            // overdue passes 5.
                            remainingTimeString = System.String.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.DayAndHoursDelayed), -remainingTime.Hours);
                        }
                    }
                    else if (remainingTime.Days <= -2)
                    {
                        // Two days or more overdue shows days only.
                        remainingTimeString = System.String.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.DaysDelayed), -remainingTime.Days);
                    }
                }
            }
            else
            {
                // Both ends were cut to midnight, so the span is whole days with Hours 0. The
                // Hours check therefore always holds, and Days alone picks the branch.
                if (remainingTime.Days >= 0
                    && remainingTime.Hours >= -11)
                {
                    if(remainingTime.Days >= 2)
                    {
                        // Shows the day difference. A return date 3 calendar days ahead
                        // is shown as 3.
                        remainingTimeString = System.String.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.DaysRemain), remainingTime.Days);
                    }
                    else if (remainingTime.Days == 1)
                    {
                        // Exactly one calendar day ahead, whatever the clock time now.
                        remainingTimeString = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.Tomorrow);
                    }
                    else if (remainingTime.Days == 0)
                    {
                        remainingTimeString = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.Today);
                    }
                }
                else if (this.State == OrderState.Ordered || this.State == OrderState.InCart)
                {
                    // Days is negative for every date-only order reaching this point, so this
                    // check always holds.
                    if (remainingTime.Days <= 0)
                    {
                        if (remainingTime.Days >= -1)
                        {
                            // Only Days -1 can reach here: one calendar day past the return date.
                            remainingTimeString = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.DayDelayed);
                        }
                        else if (remainingTime.Days < -1)
                        {
                            // Three days past gives Days -3, passed to the template as 3.
                            remainingTimeString = System.String.Format(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.DaysDelayed), -remainingTime.Days);
                        }
                    }
                }
            }

            // Empty when no branch matched, for example an overdue order in a state other than
            // Ordered or InCart.
            return remainingTimeString;
        }

        /// <summary>
        /// Builds a single pipe-separated log line of the main properties, with the base entity's
        /// text last. The StateChangeUser parts, the application user, the follow-up number and
        /// several other properties are not included.
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.AppendFormat("OrderNumber = {0} | ", OrderNumber);
            stringBuilder.AppendFormat("AbstractRestorationString = {0} | ", AbstractRestorationString.ToLogString());
            // string.Join throws ArgumentNullException for a null list. The constructor creates
            // this list and the other joined ones, so only assigning null through a setter reaches
            // that case.
            stringBuilder.AppendFormat("AdditionalFiles = {0} | ", string.Join(", ", AdditionalFiles));
            stringBuilder.AppendFormat("CreatingUserName = {0} | ", CreatingUserName.ToLogString());
            stringBuilder.AppendFormat("CreatingUserFirstName = {0} | ", CreatingUserFirstName.ToLogString());
            stringBuilder.AppendFormat("CreatingUserLastName = {0} | ", CreatingUserLastName.ToLogString());
            stringBuilder.AppendFormat("CreatingUserTitle = {0} | ", CreatingUserTitle.ToLogString());
            stringBuilder.AppendFormat("PatientName = {0} | ", PatientName.ToLogString());
            stringBuilder.AppendFormat("PatientInternalId = {0} | ", PatientInternalId.ToLogString());
            stringBuilder.AppendFormat("DentalCaseFile = {0} | ", DentalCaseFile);
            stringBuilder.AppendFormat("Purchaser = {0} | ", Purchaser);
            stringBuilder.AppendFormat("InfiniDentOrderId = {0} | ", InfiniDentOrderId.ToLogString());
            stringBuilder.AppendFormat("Instruction = {0} | ", Instruction.ToLogString());
            stringBuilder.AppendFormat("Contractor = {0} | ", Contractor);
            stringBuilder.AppendFormat("OrderComments = {0} | ", string.Join(", ", OrderComments));
            stringBuilder.AppendFormat("OrderDate = {0} | ", OrderDate.ToLogString());
            stringBuilder.AppendFormat("Patient = {0} | ", Patient);
            stringBuilder.AppendFormat("Restorations = {0} | ", string.Join(", ", Restorations));
            stringBuilder.AppendFormat("ReturnDate = {0} | ", ReturnDate.ToLogString());
            stringBuilder.AppendFormat("ReturnTimeIsMandatory = {0} | ", ReturnTimeIsMandatory);
            stringBuilder.AppendFormat("State = {0} | ", State);
            // The upload info, companies, patient and file are written through their own ToString.
            stringBuilder.AppendFormat("OrderUploadInfo = {0} | ", OrderUploadInfo);
            stringBuilder.AppendFormat("ImageCatalogs = {0} | ", string.Join(", ", ImageCatalogs));
            stringBuilder.AppendFormat("{0}", base.ToString());

            return stringBuilder.ToString();
        }

        #endregion

    }
}
