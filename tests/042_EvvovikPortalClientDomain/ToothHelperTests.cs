using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Nova;
using Xunit;

namespace Evvovik.Tests.PortalClientDomain
{
    public class ToothHelperTests
    {
        /// <summary>
        /// A ToothHelper for the given odontogram. Its constructor takes IRuntimeData, which names WPF
        /// types that Mono cannot load; so the constructor is run on an uninitialized instance without
        /// runtime data (its field initializers, the conversion table, run; the body then stops at the
        /// absent runtime data) and the helper is given the odontogram the body would copy.
        /// </summary>
        private static ToothHelper helperFor(EnvironmentData.OdontogramType odontogram)
        {
            var helper = (ToothHelper)FormatterServices.GetUninitializedObject(typeof(ToothHelper));
            try
            {
                typeof(ToothHelper).GetConstructors()[0].Invoke(helper, new object[] { null, null });
            }
            catch (TargetInvocationException)
            {
            }
            typeof(ToothHelper).GetField("odontogramType", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(helper, odontogram);
            return helper;
        }

        private static Restoration restoration(params (int tooth, string type, string designMode)[] elements)
        {
            var result = new Restoration();
            foreach (var e in elements)
            {
                result.RestorationElements.Add(new RestorationElement { ToothNumber = e.tooth, Type = e.type, DesignMode = e.designMode });
            }
            return result;
        }

        [Fact]
        public void ToothNumbers_AreShownInTheHostsOdontogram()
        {
            var usa = helperFor(EnvironmentData.OdontogramType.USA);
            var international = helperFor(EnvironmentData.OdontogramType.International);

            Assert.Equal(8, usa.GetToothNumber(11));
            Assert.Equal(32, usa.GetToothNumber(48));
            Assert.Equal(11, international.GetToothNumber(11));

            // A bridge over the midline reads from the quadrant 1 end to the quadrant 2 end.
            var bridge = restoration((13, "crown", "FullContour"), (11, "pontic", "FullContour"), (23, "crown", "FullContour"));
            Assert.Equal("13 - 23", international.GetToothNumbers(bridge));
            Assert.Equal("6 - 11", usa.GetToothNumbers(bridge));

            // An invalid single tooth gives no text.
            Assert.Equal(string.Empty, usa.GetToothNumbers(restoration((19, "crown", "FullContour"))));
        }

        [Fact]
        public void RestorationType_FollowsTheElementsAndDesignModes()
        {
            Assert.Equal(ToothHelper.CrownCroping, ToothHelper.GetRestorationType(restoration((16, "crown", "Framework"))));
            Assert.Equal("inlay", ToothHelper.GetRestorationType(restoration((16, "inlay", "Biogeneric"))));
            Assert.Equal(ToothHelper.Bridge, ToothHelper.GetRestorationType(restoration((14, "crown", "Biogeneric"), (15, "pontic", "Biogeneric"), (16, "crown", "Biogeneric"))));
            Assert.Equal(ToothHelper.BridgeFramework, ToothHelper.GetRestorationType(restoration((14, "crown", "Framework"), (16, "crown", "Framework"))));
            Assert.Equal(ToothHelper.BridgeMixed, ToothHelper.GetRestorationType(restoration((14, "crown", "Framework"), (16, "crown", "Biogeneric"))));
            Assert.Equal(string.Empty, ToothHelper.GetRestorationType(new Restoration()));
        }
    }
}
