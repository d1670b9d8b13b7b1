/*
 * Shows a chat screen: a message list, a topic picker, a message input and two toggle buttons, all
 * wired to ChatViewModel through MvvmCross bindings in OnViewCreated. View model changes reach the
 * list and buttons through the Sections, MagnifyActive and TranslateActive setters. Their getters
 * return fixed placeholders, so these bindings only carry values into the view. A message is sent
 * from either the keyboard's Send action or the input layout's end icon; both hide the keyboard
 * and then run StartChatCommand.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.ImageView;
using Google.Android.Material.TextField;
using Selnoren.Core.Models.List;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Settings;
using Selnoren.Droid.Shared.Adapters.Definition;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.Keyboard;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using Syretia.BuildingBlocks.Mobile.Droid.Views.PickerView;
using Color = Android.Graphics.Color;
using Resource = Selnoren.Droid.Shared.Resource;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Settings
{
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class ChatFragment : BaseFragment<ChatViewModel>, View.IOnClickListener
    {
        private ChatAdapter _adapter;
        private MvxRecyclerView _recyclerView;
        private ShapeableImageView _ivTextSize;
        private ShapeableImageView _ivTranslate;
	    
	    protected override int FragmentLayoutId => Resource.Layout.fragment_chat;

	    /// <summary>
	    /// Set the sections on the adapter, used in the MvvmCross instruction created in CreateBindingSet()
	    /// </summary>
	    public List<Section> Sections
	    {
		    // Returns a new empty list on each read; the shown items are held only by the adapter.
		    get { return new List<Section>(); }
		    set
		    {
				// Drops null values and any update that arrives before OnViewCreated has created
				// the adapter and recycler view.
				if (value == null || _adapter == null || _recyclerView == null)
					return;

				// Set items on the adapter and scroll to the last item to have visible the most recent items.
				_adapter.Sections = value;
				// Scrolls to the last index, e.g. 5 items scrolls to position 4; the check avoids
				// scrolling to -1 on an empty list.
				if (_adapter.ItemCount > 0)
					_recyclerView.SmoothScrollToPosition(_adapter.ItemCount - 1);
		    }
	    }

	    public bool MagnifyActive
	    {
		    // Always false; the active state is shown only through the button's colors.
		    get { return false; }
		    set
		    {
			    // True gives a primary-color background with a white icon, and false gives a white
			    // background with a black icon, so the icon stays visible either way.
			    _ivTextSize.SetBackgroundColor(value ? Context.GetColorCompat(Resource.Color.primaryColor) : Color.White);
			    _ivTextSize.SetImageDrawable(Context.GetDrawableCompat(value ? Resource.Drawable.ic_textsize_white : Resource.Drawable.ic_textsize_black));
		    }
	    }

	    public bool TranslateActive
	    {
		    get { return false; }
		    set
		    {
			    // Same pattern as MagnifyActive, swapping between the two translate icons.
			    _ivTranslate.SetBackgroundColor(value ? Context.GetColorCompat(Resource.Color.primaryColor) : Color.White);
			    _ivTranslate.SetImageDrawable(Context.GetDrawableCompat(value ? Resource.Drawable.ic_translate : Resource.Drawable.ic_translate_black));
		    }
	    }

	    public override void OnResume()
		{
			base.OnResume();
			
			// Turned on again on every resume; the null check skips hosts without a toolbar.
			ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
	    {
			base.OnViewCreated(view, savedInstanceState);
			
			// Setup the chat list
		    _recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.mvxRecycler);
		    // StackFromEnd anchors items to the bottom, so a short chat sits next to the input
		    // instead of the top of the screen.
		    _recyclerView.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false) { StackFromEnd = true });
		    
			// Create the adapter
			_adapter = new ChatAdapter(BindingContext);
			_recyclerView.Adapter = _adapter;

			// List and text controls
			var pvTopic = view.FindViewById<PickerView>(Resource.Id.pvTopic);
			var tietMessage = view.FindViewById<TextInputEditText>(Resource.Id.tietMessage);
			var tilMessage = view.FindViewById<TextInputLayout>(Resource.Id.tilMessage);

			// Actions
			tilMessage.SetEndIconOnClickListener(this);
			// Only the Send IME action starts the chat; all other editor actions are ignored.
			tietMessage.EditorAction += (s, e) =>
			{
				if (e.ActionId != ImeAction.Send) 
					return;
				
				// Close the keyboard and start the chat
				KeyboardHelper.HideKeyboard();
				ViewModel.StartChatCommand.Execute();
			};
			
			
			// Buttons
			_ivTextSize = view.FindViewById<ShapeableImageView>(Resource.Id.ivTextSize);
			_ivTranslate = view.FindViewById<ShapeableImageView>(Resource.Id.ivTranslate);
			
			// Colors
			pvTopic.TextColor = Context.GetColorCompat(Resource.Color.mainTextColor);
			pvTopic.ErrorColor = Color.Red;

			
			// MvvmCross Binding instructions
			var set = CreateBindingSet();
			
			// Binding the fragment to itself routes view model changes into the property setters
			// above.
			set.Bind(this).For(x => x.Sections).To(vm => vm.Sections);
			set.Bind(this).For(x => x.MagnifyActive).To(vm => vm.MagnifyActive);
			set.Bind(this).For(x => x.TranslateActive).To(vm => vm.TranslateActive);
			
			set.Bind(view.FindViewById<TextView>(Resource.Id.tvTitle)).For(x => x.Text).To(vm => vm.TopicName);
			set.Bind(view.FindViewById(Resource.Id.cntExistingChat)).BindVisible().To(vm => vm.IsExistingChatWithTitle);
			// The new-chat container and the topic picker are both shown only while HasTopics is
			// true.
			set.Bind(view.FindViewById(Resource.Id.cntNewChat)).BindVisible().To(vm => vm.HasTopics);
			
			set.Bind(pvTopic).For(x => x.CancelLabel).To(vm => vm.CancelLabel).OneWay();
			set.Bind(pvTopic.Label).For(x => x.Hint).To(vm => vm.SelectTopicLabel).OneWay();
			set.Bind(pvTopic.Label).For(x => x.Text).To(vm => vm.TopicName).OneWay();
			set.Bind(pvTopic).For(x => x.HasError).To(vm => vm.ShowTopicError);
			set.Bind(pvTopic).For(x => x.ItemsSource).To(vm => vm.Topics);
			set.Bind(pvTopic).For(x => x.SelectedCommand).To(vm => vm.TopicSelectedCommand);
			set.Bind(pvTopic).BindVisible().To(vm => vm.HasTopics);
			
			set.Bind(tietMessage).For(x => x.Text).To(vm => vm.Message);
			set.Bind(tietMessage).For(x => x.Hint).To(vm => vm.MessageLabel);
			set.Bind(tilMessage).BindVisible().To(x => x.InputEnabled);
			
			set.Bind(_ivTextSize).BindClick().To(x => x.MagnifyCommand);
			set.Bind(_ivTranslate).BindClick().To(x => x.TranslateCommand);

			// Apply runs after every Bind call, and the initial values it pushes reach the
			// setters. This is why the adapter, recycler view and both buttons are assigned
			// earlier in this method.
			set.Apply();
		}

		/// <summary>
		/// Called by the end-icon listener registered on tilMessage; it follows the same steps as
		/// the keyboard Send action.
		/// </summary>
		public void OnClick(View v)
		{
			// Hide the keyboard and start the chat
			KeyboardHelper.HideKeyboard();
			ViewModel.StartChatCommand.Execute();
		}
	}
}
