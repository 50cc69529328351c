using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.ABNLookup
{
    public partial class RecordView
    {
        private void __InitComponentRuntime() {
            // The XAML must load first, because the named elements looked up below only exist in
            // the page's name scope after this call.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml<RecordView>(this, typeof(RecordView));
            // Each string must match an x:Name in the page's XAML exactly. A name that isn't found
            // leaves its field null, so renaming an element there means changing it here too.
            PageContainer = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::PRIBEZA.App.Views.Common.BaseContentPage<global::PRIBEZA.App.ViewModels.ABNLookup.RecordViewModel>>((global::Xamarin.Forms.Element)this, "PageContainer");
            RecordTypeSegmentedControl = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::PRIBEZA.App.Controls.SegmentedControl.CustomSegmentedControl>((global::Xamarin.Forms.Element)this, "RecordTypeSegmentedControl");
            ABNHeadingLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::PRIBEZA.App.Controls.CustomLabel>((global::Xamarin.Forms.Element)this, "ABNHeadingLabel");
            ABNNumber = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::PRIBEZA.App.Controls.CustomLabel>((global::Xamarin.Forms.Element)this, "ABNNumber");
            EntityTypeLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "EntityTypeLayout");
            ASICRegistrationLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::PRIBEZA.App.Controls.CustomLabel>((global::Xamarin.Forms.Element)this, "ASICRegistrationLabel");
        }
    }
}
