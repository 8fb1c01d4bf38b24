/*
 * Turns saved preferences and the downloaded promotion XML into the plain data objects that the
 * promo page and the rate-me pop-up read. One instance, created lazily, serves all callers. The
 * link getters read PlayerPrefs and return null when a key was never saved, so callers keep their
 * general addresses. The XML getters look up the scene's CrossPromotionScript2 again on each call
 * and return empty results when it is missing or has no text. Rate-me state is read and written as
 * three separate PlayerPrefs keys.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorleMex
{
	// The SDK's data: what CrossPromotionScript2 downloads from the promotion server (links it saves in PlayerPrefs,
	// titles and trailer in its XML) and the rate-me state saved in PlayerPrefs.
	public class CsDataManager
	{
		/// <summary>
		/// These three keys hold one CsDataRateMe between runs, and GetRateMeData treats the
		/// last-play-time key alone as the sign that any state was saved.
		/// </summary>
		private const string rateMeShowTimesKey = "ratemepopupshowtimes";
		private const string rateMeRatedVersionKey = "ratemeratedversion";
		private const string rateMeLastPlayTimeKey = "ratemelastplaytime";

		private static CsDataManager dataManager;

		/// <summary>
		/// Created on the first call; every later call returns the same instance.
		/// </summary>
		public static CsDataManager GetDataManager()
		{
			if (dataManager == null)
			{
				dataManager = new CsDataManager();
			}
			return dataManager;
		}

		public CsDataFacebook GetFacebookData()
		{
			CsDataFacebook facebook = null;
			// Either key alone is enough, and the missing one then reads as an empty string, so
			// callers must check each address; with neither key the result is null.
			if (PlayerPrefs.HasKey("facebooklike") || PlayerPrefs.HasKey("facebooklikeapp"))
			{
				facebook = new CsDataFacebook();
				facebook.urllike = PlayerPrefs.GetString("facebooklike", string.Empty);
				facebook.appurllike = PlayerPrefs.GetString("facebooklikeapp", string.Empty);
			}
			return facebook;
		}

		public CsDataMail GetMailData()
		{
			CsDataMail mail = null;
			// Null unless the link was saved, which lets the subscribe button keep
			// CsGeneralUrls.SubscribeUrl.
			if (PlayerPrefs.HasKey("subscribeLink"))
			{
				mail = new CsDataMail();
				mail.url = PlayerPrefs.GetString("subscribeLink");
			}
			return mail;
		}

		// The review page CrossPromotionScript2 saved ("review" of the promotion data), else the general one.
		public string GetReviewUrl()
		{
			return PlayerPrefs.GetString("reviewUsLink", CsGeneralUrls.ReviewUrl);
		}

		public CsDataRateMe GetRateMeData()
		{
			CsDataRateMe rateMe = null;
			// Only the last play time marks saved state; a missing count then reads as 0 and a
			// missing rated version as an empty string, while null means nothing was ever saved.
			if (PlayerPrefs.HasKey(rateMeLastPlayTimeKey))
			{
				rateMe = new CsDataRateMe();
				rateMe.popupshowtimes = PlayerPrefs.GetInt(rateMeShowTimesKey, 0);
				rateMe.ratedversion = PlayerPrefs.GetString(rateMeRatedVersionKey, string.Empty);
				rateMe.lastplaytime = PlayerPrefs.GetFloat(rateMeLastPlayTimeKey);
			}
			return rateMe;
		}

		public void SetRateMeData(CsDataRateMe rateMe)
		{
			PlayerPrefs.SetInt(rateMeShowTimesKey, rateMe.popupshowtimes);
			PlayerPrefs.SetString(rateMeRatedVersionKey, rateMe.ratedversion);
			PlayerPrefs.SetFloat(rateMeLastPlayTimeKey, rateMe.lastplaytime);
			// Save writes all three values to disk at once instead of waiting for the application
			// to quit.
			PlayerPrefs.Save();
		}

		public string GetPromotionTitle()
		{
			string xml = GetPromotionXml();
			// Parsing is skipped when there is no XML, so the title stays empty until the download
			// has arrived.
			return xml.Length > 0 ? XmlReaderHelper.ReadCrosspromotionTitle(xml) : string.Empty;
		}

		public bool HasTrailerData()
		{
			string xml = GetPromotionXml();
			// A trailer counts only when its big image is set, and the length check short-circuits
			// so empty XML is never parsed here.
			return xml.Length > 0 && XmlReaderHelper.ReadTrailer(xml).bigimage != null;
		}

		public CsDataTrailer GetTrailerData()
		{
			Trailer trailer = XmlReaderHelper.ReadTrailer(GetPromotionXml());
			CsDataTrailer trailerData = new CsDataTrailer();
			trailerData.image = trailer.bigimage;
			trailerData.url = trailer.imageurl;
			return trailerData;
		}

		public CsDataBigTitle GetBigTitleData()
		{
			CsDataBigTitle bigTitle = new CsDataBigTitle();
			string xml = GetPromotionXml();
			// Only the first big promotion entry is used; with no entries every field keeps the
			// empty string set by CsDataBigTitle's initialisers.
			List<BigPromotionElement> elements = xml.Length > 0 ? XmlReaderHelper.ReadBigPromotionEntries(xml) : new List<BigPromotionElement>();
			if (elements.Count > 0)
			{
				BigPromotionElement element = elements[0];
				bigTitle.name = element.Name;
				bigTitle.headline = element.Headline;
				bigTitle.image = element.Image;
				bigTitle.url = element.Url;
				bigTitle.gid = element.Gid;
			}
			return bigTitle;
		}

		public List<CsDataSmallTitle> GetSmallTitlesData()
		{
			List<CsDataSmallTitle> smallTitles = new List<CsDataSmallTitle>();
			string xml = GetPromotionXml();
			if (xml.Length > 0)
			{
				// Each entry becomes one tile's data, in the order of the XML; without XML the
				// result is an empty list, never null.
				foreach (PromotionElement element in XmlReaderHelper.ReadPromotionEntries(xml))
				{
					CsDataSmallTitle smallTitle = new CsDataSmallTitle();
					smallTitle.name = element.Name;
					smallTitle.image = element.Image;
					smallTitle.url = element.Url;
					smallTitle.gid = element.Gid;
					smallTitles.Add(smallTitle);
				}
			}
			return smallTitles;
		}

		// The XML CrossPromotionScript2 downloaded, empty when there is none (yet).
		private string GetPromotionXml()
		{
			string xml = string.Empty;
			// The search runs on each call, so results follow whichever CrossPromotionScript2 is
			// in the scene at that moment; FindObjectOfType returns null when there is none.
			CrossPromotionScript2 crossPromotion = (CrossPromotionScript2)Object.FindObjectOfType(typeof(CrossPromotionScript2));
			if (crossPromotion != null && crossPromotion.GetXmlText() != null)
			{
				// Trimmed so that whitespace-only text counts as empty for the Length checks in
				// the callers.
				xml = crossPromotion.GetXmlText().Trim();
			}
			return xml;
		}
	}
}
