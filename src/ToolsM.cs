/*
 * Shared enumerations for menu states and pages, shop categories, tool and painting modes, themes
 * and selector buttons, used as plain labels. None of them carries behaviour.
 */
using UnityEngine;

/// <summary>
/// None is the zero value, so an unassigned MenuState defaults to it.
/// </summary>
public enum MenuState
{
	None,
	MainMenu,
	Modeling,
	Collection,
	Shop,
	ItemsSelector,
	ResetYESNO,
	BurnYESNO,
	Painting,
	About,
	Burn,
	SellYESNO,
	Auction,
	ReadyYESNO,
	OrderPreview,
	EmailBox,
	PhotoPage,
	PotteryPageSend,
	GalleryControl,
	GalleryPhotoFrame,
	PremiumContent,
	News,
	PortalWelcome,
	ShareWelcome,
	Quests,
	PotteryPageSendSuccess,
	SelectLanguage
}
public enum eMenuPages
{
	MainMenuPage,
	ModelingPage,
	PaintingPage,
	CollectionPage,
	ShopPage,
	ItemsSelector,
	AboutPage,
	BurnPage,
	SellPage,
	EmailBox,
	PhotoPage,
	ComunitySendPage,
	GalleryControlPage,
	GalleryPhotoFramePage,
	PremimContetPage,
	PortalWelcomePage,
	ShareWelcomePage,
	QuestesPage,
	SelectLanguagePage
}
/// <summary>
/// Members take implicit integer values by position, so inserting an entry before the end shifts
/// the number of every later entry, including any that are cast or saved as ints.
/// </summary>
public enum ShopCategory
{
	None,
	Glinki,
	Farby,
	WzorkiBasic,
	WzorkiAfrican,
	WzorkiAztec,
	WzorkiCeltic, 
	WzorkiChinese,
	WzorkiEgyptian,
	WzorkiGreek,
	WzorkiIndian,
	WzorkiJapanese,
	WzorkiMedival,
	WzorkiMoorish,
	WzorkiKids,
	WzorkiNativeAmerican,
	WzorkiNeanderthal,
	Ornaments,
	All,
	Dummy,
	WzorkiPolish,
	WzorkiIslamic,
	WzorkiHindi,
	WzorkiBasicII,
	WzorkiGradient,
	WzorkiModern,
	WzorkiPro
}


public enum ToolMode
{None,Gniecenie,Wyciaganie,Malowanie,Wypalanie,Reset,Demo,UnDemo}
public enum eLepyHorizontal {NieLep,Lewo,Prawo}
public enum eLepyVertical {NieLep,Gora,Dol}
public enum Themes{Gniecenie,Wypalanie,Malowanie,Kolekcja,Aukcja,Photo,NIC}
public enum MalowanieMode{None,Farby,Wzorki,Uszy,Material}

public enum SelectorButtonMode
{
	SelectBrush,
	SelectShopCategory,
	SelectShopItem,
	CollectionItem,
	SelectMaterialCategory,
	SelectGlinka
}
