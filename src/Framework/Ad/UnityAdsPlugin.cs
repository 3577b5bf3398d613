using UnityEngine;
using UnityEngine.Advertisements;

namespace Client.Framework.Ad
{
	public class UnityAdsPlugin : AdPlugin {
		
		public UnityAdsPlugin() {
		}
		
		public override void Initalize()
		{
		}
		
		public override bool IsReady()
		{
			// No placement is passed, so this checks the default placement, while Show uses a
			// named zone.
			return Advertisement.IsReady();
		}
		
		public override void Show(System.Action onFinished, System.Action onFailed)
		{
            this.onSuccess = onFinished;
            this.onFailed = onFailed;

			if (IsReady()) {
			
				ShowOptions options = new ShowOptions();
				options.resultCallback = UnityAdMovieResult;
				
				Advertisement.Show("rewardedVideoZone", options);
			}
		}

		private void UnityAdMovieResult(ShowResult result)
		{
			switch(result)
			{
			// Only a finished view notifies the controller; skipped calls nothing, so mute and
			// playing stay set until another plugin finishes.
			case ShowResult.Finished:
                onFinishedForController();
                onSuccess();
				break;
			case ShowResult.Skipped:
				break;
			case ShowResult.Failed:
                onFailed();
				break;
			}
		}
	}
}
