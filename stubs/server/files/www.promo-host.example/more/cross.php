OK
https://play.google.com/store/apps/details?id=com.example.othergame
promo1
