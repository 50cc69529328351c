using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Models.Rates
{
    public enum BusinessCode
    {
        /// <summary>
        /// Air conditioning, refrigeration and heating services
        /// </summary>
        [Description("Air conditioning, refrigeration and heating services")]
        Airc001,

        /// <summary>
        /// Alarm systems installation - fire and security
        /// </summary>
        [Description("Alarm systems installation - fire and security")]
        Alarm001,

        /// <summary>
        /// Architectural service
        /// </summary>
        [Description("Architectural services")]
        Archi001,

        /// <summary>
        /// Automotive electrical services
        /// </summary>
        [Description("Automotive electrical services")]
        Autom001,

        /// <summary>
        /// Bakeries and hot bread shops
        /// </summary>
        [Description("Bakeries and hot bread shops")]
        Baker001,

        /// <summary>
        /// Barber and men's hairdressing
        /// </summary>
        [Description("Barber and men's hairdressing")]
        Barbe001,

        /// <summary>
        /// Beauty services
        /// </summary>
        [Description("Beauty services")]
        Beaut001,

        /// <summary>
        /// Blocklaying services
        /// </summary>
        [Description("Blocklaying services")]
        Block001,

        /// <summary>
        /// Book retailing
        /// </summary>
        [Description("Book retailing")]
        Book001,

        /// <summary>
        /// Bottle shops and liquor retailing
        /// </summary>
        [Description("Bottle shops and liquor retailing")]
        Bottl001,

        /// <summary>
        /// Bricklaying services
        /// </summary>
        [Description("Bricklaying services")]
        Brick001,

        /// <summary>
        /// Cabinet makers
        /// </summary>
        [Description("Cabinet makers")]
        Cabin001,

        /// <summary>
        /// Cake shops and patisseries
        /// </summary>
        [Description("Cake shops and patisseries")]
        Cake001,

        /// <summary>
        /// Carpentry services
        /// </summary>
        [Description("Carpentry services")]
        Carpe001,

        /// <summary>
        /// Carpet laying services
        /// </summary>
        [Description("Carpet laying services")]
        Carpe002,

        /// <summary>
        /// Catering services
        /// </summary>
        [Description("Catering services")]
        Cater001,

        /// <summary>
        /// Cement rendering
        /// </summary>
        [Description("Cement rendering")]
        Cemen001,

        /// <summary>
        /// Chicken shops
        /// </summary>
        [Description("Chicken shops")]
        Chick001,

        /// <summary>
        /// Child care services
        /// </summary>
        [Description("Child care services")]
        Child001,

        /// <summary>
        /// Chiropractic and osteopathic services
        /// </summary>
        [Description("Chiropractic and osteopathic services")]
        Chiro001,

        /// <summary>
        /// Cleaning services - building and other industrial cleaning
        /// </summary>
        [Description("Cleaning services - building and other industrial")]
        Clean001,

        /// <summary>
        /// Cleaning services - carpet, rug and furniture upholstery cleaning
        /// </summary>
        [Description("Cleaning services - carpet, rug and furniture upholstery")]
        Clean002,

        /// <summary>
        /// Clothing retailing
        /// </summary>
        [Description("Clothing retailing")]
        Cloth001,

        /// <summary>
        /// Coffee shops
        /// </summary>
        [Description("Coffee shops")]
        Coffe001,

        /// <summary>
        /// Computer retailing
        /// </summary>
        [Description("Computer retailing")]
        Compu001,

        /// <summary>
        /// Concreting services
        /// </summary>
        [Description("Concreting services")]
        Concr001,

        /// <summary>
        /// Confectionery retailing
        /// </summary>
        [Description("Confectionery retailing")]
        Confe001,

        /// <summary>
        /// Courier services
        /// </summary>
        [Description("Courier services")]
        Couri001,

        /// <summary>
        /// Craft shops
        /// </summary>
        [Description("Craft shops")]
        Craft001,

        /// <summary>
        /// Delicatessen
        /// </summary>
        [Description("Delicatessen")]
        Delic001,

        /// <summary>
        /// Delivery services
        /// </summary>
        [Description("Delivery services")]
        Deliv001,

        /// <summary>
        /// Dental specialists
        /// </summary>
        [Description("Dental specialists")]
        Denta001,

        /// <summary>
        /// Dental surgeons - general
        /// </summary>
        [Description("Dental surgeons - general")]
        Denta002,

        /// <summary>
        /// Discount and variety stores
        /// </summary>
        [Description("Discount and variety stores")]
        Disco001,

        /// <summary>
        /// Domestic appliance repair and maintenance
        /// </summary>
        [Description("Domestic appliance repair and maintenance")]
        Domes001,

        /// <summary>
        /// Driving schools and instructors
        /// </summary>
        [Description("Driving schools and instructors")]
        Drivi001,

        /// <summary>
        /// Electrical and electronic product retailing
        /// </summary>
        [Description("Electrical and electronic product retailing")]
        Elect001,

        /// <summary>
        /// Electrical services
        /// </summary>
        [Description("Electrical services")]
        Elect002,

        /// <summary>
        /// Entertainment media retailing
        /// </summary>
        [Description("Entertainment media retailing")]
        Enter001,

        /// <summary>
        /// Fence construction
        /// </summary>
        [Description("Fence construction")]
        Fence001,

        /// <summary>
        /// Fish and chips shops
        /// </summary>
        [Description("Fish and chips shops")]
        Fish001,

        /// <summary>
        /// Fish and seafood retailing - fresh
        /// </summary>
        [Description("Fish and seafood retailing - fresh")]
        Fish002,

        /// <summary>
        /// Floor covering retailing
        /// </summary>
        [Description("Floor covering retailing")]
        Floor001,

        /// <summary>
        /// Florists
        /// </summary>
        [Description("Florists")]
        Flori001,

        /// <summary>
        /// Footwear retailing
        /// </summary>
        [Description("Footwear retailing")]
        Footw001,

        /// <summary>
        /// Fruit and vegetable retailing
        /// </summary>
        [Description("Fruit and vegetable retailing")]
        Fruit001,

        /// <summary>
        /// Fuel retailing
        /// </summary>
        [Description("Fuel retailing")]
        Fuel001,

        /// <summary>
        /// Furniture removalists
        /// </summary>
        [Description("Furniture removalists")]
        Furni001,

        /// <summary>
        /// Furniture retailing
        /// </summary>
        [Description("Furniture retailing")]
        Furni002,

        /// <summary>
        /// Garden supplies retailing
        /// </summary>
        [Description("Garden supplies retailing")]
        Garde001,

        /// <summary>
        /// Gift stores
        /// </summary>
        [Description("Gift stores")]
        Gift001,

        /// <summary>
        /// Glazing services
        /// </summary>
        [Description("Glazing services")]
        Glazi001,

        /// <summary>
        /// Grocery retailing and convenience stores
        /// </summary>
        [Description("Grocery retailing and convenience stores")]
        Groce001,

        /// <summary>
        /// Hairdressers
        /// </summary>
        [Description("Hairdressers")]
        Haird001,

        /// <summary>
        /// Hardware and building supplies retailing
        /// </summary>
        [Description("Hardware and building supplies retailing")]
        Hardw001,

        /// <summary>
        /// Health and fitness centres
        /// </summary>
        [Description("Health and fitness centres")]
        Healt001,

        /// <summary>
        /// Health food retailing
        /// </summary>
        [Description("Health food retailing")]
        Healt002,

        /// <summary>
        /// Homewares retailing
        /// </summary>
        [Description("Homewares retailing")]
        Homew001,

        /// <summary>
        /// Ice cream retailing
        /// </summary>
        [Description("Ice cream retailing")]
        Icec001,

        /// <summary>
        /// Kebab shops
        /// </summary>
        [Description("Kebab shops")]
        Kebab001,

        /// <summary>
        /// Landscape construction
        /// </summary>
        [Description("Landscape construction")]
        Lands001,

        /// <summary>
        /// Laundry and dry-cleaning services
        /// </summary>
        [Description("Laundry and dry-cleaning services")]
        Laund001,

        /// <summary>
        /// Lawn mower retailing
        /// </summary>
        [Description("Lawn mower retailing")]
        Lawn001,

        /// <summary>
        /// Lawn mowing and garden services
        /// </summary>
        [Description("Lawn mowing and garden services")]
        Lawn002,

        /// <summary>
        /// Machinery and equipment repairs and maintenance
        /// </summary>
        [Description("Machinery and equipment repairs and maintenance")]
        Machi001,

        /// <summary>
        /// Manchester and other textile goods retailing
        /// </summary>
        [Description("Manchester and other textile goods retailing")]
        Manch001,

        /// <summary>
        /// Meat and poultry retailing - fresh
        /// </summary>
        [Description("Meat and poultry retailing - fresh")]
        Fresh001,

        /// <summary>
        /// Motor vehicle parts and batteries retailing
        /// </summary>
        [Description("Motor vehicle parts and batteries retailing")]
        Motor001,

        /// <summary>
        /// Motor vehicle retailing - new and used car
        /// </summary>
        [Description("Motor vehicle retail - new and used car")]
        Motor002,

        /// <summary>
        /// Musical instruments retailing
        /// </summary>
        [Description("Musical instruments retail")]
        Music001,

        /// <summary>
        /// Newsagents
        /// </summary>
        [Description("Newsagents")]
        Newsa001,

        /// <summary>
        /// Painting services
        /// </summary>
        [Description("Painting services")]
        Paint001,

        /// <summary>
        /// Panel beating and smash repairs
        /// </summary>
        [Description("Panel beating and smash repairs")]
        Panel001,

        /// <summary>
        /// Pest control services
        /// </summary>
        [Description("Pest control services")]
        Pest001,

        /// <summary>
        /// Pets and pet supply retailing
        /// </summary>
        [Description("Pets and pet supply retailing")]
        Pets001,

        /// <summary>
        /// Pharmacy
        /// </summary>
        [Description("Pharmacy")]
        Pharm001,

        /// <summary>
        /// Physiotherapy services
        /// </summary>
        [Description("Physiotherapy services")]
        Physi001,

        /// <summary>
        /// Picture framing retailing
        /// </summary>
        [Description("Picture framing retailing")]
        Pictu001,

        /// <summary>
        /// Pizza shops - takeaway
        /// </summary>
        [Description("Pizza shops - takeaway")]
        Pizza001,

        /// <summary>
        /// Plastering and ceiling services
        /// </summary>
        [Description("Plastering and ceiling services")]
        Plast001,

        /// <summary>
        /// Plumbing services
        /// </summary>
        [Description("Plumbing services")]
        Plumb001,

        /// <summary>
        /// Printing
        /// </summary>
        [Description("Printing")]
        Print001,

        /// <summary>
        /// Printing support services
        /// </summary>
        [Description("Printing support services")]
        Print002,

        /// <summary>
        /// Pubs, taverns and bars
        /// </summary>
        [Description("Pubs, taverns and bars")]
        Pubs001,

        /// <summary>
        /// Restaurants
        /// </summary>
        [Description("Restaurants")]
        Resta001,

        /// <summary>
        /// Road freight transport services
        /// </summary>
        [Description("Road freight transport services")]
        Road001,

        /// <summary>
        /// Roofing services, including roof tiling, guttering and metal roofing
        /// </summary>
        [Description("Roofing services, including roof tiling, guttering and metal roofing")]
        Roofi001,

        /// <summary>
        /// Sports and physical recreation instruction
        /// </summary>
        [Description("Sports and physical recreation instruction")]
        Sport001,

        /// <summary>
        /// Sports, camping and fishing retailing
        /// </summary>
        [Description("Sports, camping and fishing retailing")]
        Sport002,

        /// <summary>
        /// Stationery goods retailing
        /// </summary>
        [Description("Stationery goods retailing")]
        Stati001,

        /// <summary>
        /// Takeaway food services
        /// </summary>
        [Description("Takeaway food services")]
        Takea001,

        /// <summary>
        /// Tiling services - floor and wall
        /// </summary>
        [Description("Tiling services - floor and wall")]
        Tilin001,

        /// <summary>
        /// Timber floor sanding
        /// </summary>
        [Description("Timber floor sanding")]
        Timbe001,

        /// <summary>
        /// Tobacco retailing
        /// </summary>
        [Description("Tobacco retailing")]
        Tobac001,

        /// <summary>
        /// Towing services
        /// </summary>
        [Description("Towing services")]
        Towin001,

        /// <summary>
        /// Toy and game retailing
        /// </summary>
        [Description("Toy and game retailing")]
        Toya001,

        /// <summary>
        /// Tutoring and coaching
        /// </summary>
        [Description("Tutoring and coaching")]
        Tutor001,

        /// <summary>
        /// Tyre retailing
        /// </summary>
        [Description("Tyre retailing")]
        Tyre001,

        /// <summary>
        /// Veterinary services
        /// </summary>
        [Description("Veterinary services")]
        Veter001,

        /// <summary>
        /// Video and other electronic media rental and hiring
        /// </summary>
        [Description("Video and other electronic media rental and hiring")]
        Video001,

        /// <summary>
        /// Watch and jewellery retailing
        /// </summary>
        [Description("Watch and jewellery retailing")]
        Watch001,
    }
}
